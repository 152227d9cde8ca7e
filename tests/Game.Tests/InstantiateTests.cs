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

    /// <summary>Holds slots of nested serialized data, as the match-3 dialogs hold their goal slots.</summary>
    public class SlotHolder : MonoBehaviour
    {
        [System.Serializable]
        public struct Slot
        {
            public GameObject root;
            public UnityEngine.UI.Text num;
        }

        [System.Serializable]
        public class Extra
        {
            public GameObject extra;
            public string[] names;
        }

        public Slot[] slots;
        public Extra extra;
    }

    public class InstantiateTests
    {
        [Fact]
        public void NestedSerializedDataIsReadFromThePrefabAndCopiedWithItsReferences()
        {
            PlayerLoop.Reset();
            var template = Prefab.Parse(@"{""components"": [{""type"": ""Game.Tests.SlotHolder"", ""set"": {
                    ""slots"": [{""root"": ""S"", ""num"": ""S/Num""}, {""root"": ""S (1)"", ""num"": ""S (1)/Num""}],
                    ""extra"": {""extra"": ""E"", ""names"": [""a"", ""b""]}}}],
                ""children"": [
                    {""name"": ""S"", ""repeat"": 2, ""children"": [{""name"": ""Num"", ""components"": [""Text""]}]},
                    {""name"": ""E""}]}", "T");
            var held = template.GetComponent<SlotHolder>();
            Assert.Equal(2, held.slots.Length);
            Assert.Same(template.transform.Find("S (1)").gameObject, held.slots[1].root);
            Assert.Same(template.transform.Find("E").gameObject, held.extra.extra);

            var copy = Object.Instantiate(template).GetComponent<SlotHolder>();

            Assert.Same(copy.transform.Find("S (1)").gameObject, copy.slots[1].root);
            Assert.Same(copy.transform.Find("S/Num").GetComponent<UnityEngine.UI.Text>(), copy.slots[0].num);
            Assert.Same(copy.transform.Find("E").gameObject, copy.extra.extra);
            Assert.NotSame(held.extra, copy.extra);
            Assert.NotSame(held.extra.names, copy.extra.names);
            Assert.Equal(new[] { "a", "b" }, copy.extra.names);
            Assert.Same(template.transform.Find("S").gameObject, held.slots[0].root);
        }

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
