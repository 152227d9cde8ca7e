/*
 * Checks that booting shows the splash dialog with no runtime, and that tapping Play hides its
 * button and, within sixty frames, swaps the splash for a single runtime and a game controller.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void SplashPlayLoadsMainAndStartsTheRuntime()
        {
            GameHost.Boot();
            var splash = Object.FindObjectOfType<ZMainSplashDialog>();
            Assert.NotNull(splash);
            Assert.Null(Object.FindObjectOfType<ZGameRuntime>());

            Player.Commands.Run("tap ZMainSplashDialog.OnClickPlay");
            Assert.False(splash.but.activeSelf);
            Player.Scenes.Frames(60);

            // Unity's == reports a destroyed object as null, so this passes only once the splash
            // is destroyed.
            Assert.True(splash == null);
            var runtime = Object.FindObjectOfType<ZGameRuntime>();
            Assert.NotNull(runtime);
            Assert.Same(runtime, ZGameRuntime.Instance);
            Assert.NotNull(Object.FindObjectOfType<GameController>());
            foreach (Transform child in runtime.transform)
                Assert.True(child.gameObject.activeInHierarchy);
        }
    }
}
