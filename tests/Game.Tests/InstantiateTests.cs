using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Looks in Awake for a collider below it, as the match-3 grid looks for its ground view.</summary>
    public class ChildFinder : MonoBehaviour
    {
        public BoxCollider2D found;
        public bool awoken;

        void Awake()
        {
            awoken = true;
            found = GetComponentInChildren<BoxCollider2D>();
        }
    }

    public class InstantiateTests
    {
        [Fact]
        public void ACopysComponentsWakeOnceTheWholeCopyExists()
        {
            PlayerLoop.Reset();
            var template = Prefab.Parse(@"{""rect"": false, ""children"": [
                {""name"": ""A"", ""rect"": false, ""components"": [""Game.Tests.ChildFinder""], ""children"": [
                    {""name"": ""B"", ""rect"": false, ""components"": [""BoxCollider2D""]},
                    {""name"": ""C"", ""rect"": false, ""active"": false, ""components"": [""Game.Tests.ChildFinder""]}]}]}", "T");

            var copy = Object.Instantiate(template);

            var a = copy.transform.Find("A").GetComponent<ChildFinder>();
            Assert.True(a.awoken);
            Assert.Same(copy.transform.Find("A/B").GetComponent<BoxCollider2D>(), a.found);
            var c = copy.transform.Find("A/C");
            Assert.False(c.gameObject.activeSelf);
            Assert.False(c.GetComponent<ChildFinder>().awoken);
            Assert.True(copy.transform.Find("A/B").gameObject.activeInHierarchy);
        }
    }
}
