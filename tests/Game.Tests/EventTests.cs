/*
 * Checks ZGameEventComponent on components that are each made on a new GameObject through
 * ZLogicBase. The first test covers sending: listeners of the sent type are called newest first,
 * and removed or destroyed listeners get nothing. The second covers properties: a value defined by
 * a getter reaches each listener that joins later, and NotifyProperty resends the getter's current
 * value.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EventTests
    {
        static ZGameEventComponent Comp(string name)
        {
            return new GameObject(name).AddComponent<ZLogicBase>().GetEventComp();
        }

        [Fact]
        public void SendReachesListenersOfTheExactTypeNewestFirstUntilRemoved()
        {
            GameHost.Boot();
            var sender = Comp("sender");
            var a = Comp("a");
            var b = Comp("b");
            var seen = new List<string>();
            var first = a.Listen<UserDataProps.Coin>(e => seen.Add("a" + e.count));
            b.Listen<UserDataProps.Coin>(e => seen.Add("b" + e.count));
            b.Listen<UserDataProps.Gem>(e => seen.Add("gem" + e.count));

            sender.Send(UserDataProps.Coin.Create(5));
            // b listened after a, yet it hears first. b's Gem listener is not called by a Coin
            // event.
            Assert.Equal(new[] { "b5", "a5" }, seen);

            seen.Clear();
            a.RemoveListener(first);
            sender.Send(UserDataProps.Coin.Create(7));
            Assert.Equal(new[] { "b7" }, seen);

            seen.Clear();
            // Destroying b's object is expected to drop both of its listeners, the Coin one and
            // the Gem one.
            Object.DestroyImmediate(b.gameObject);
            sender.Send(UserDataProps.Coin.Create(9));
            sender.Send(UserDataProps.Gem.Create(1));
            Assert.Empty(seen);
        }

        [Fact]
        public void PropertiesAnswerLaterListenersAndNotifyResendsTheCurrentValue()
        {
            GameHost.Boot();
            var owner = Comp("owner");
            var reader = Comp("reader");
            long coins = 10;
            var seen = new List<long>();

            // Notifying before anything is defined is expected to send nothing and not to fail.
            reader.NotifyProperty<UserDataProps.Coin>();
            owner.DefineProperty<UserDataProps.Coin>(() => UserDataProps.Coin.Create(coins));
            reader.Listen<UserDataProps.Coin>(e => seen.Add(e.count));
            // Listen alone yields 10, the value the getter gives when the listener joins.
            Assert.Equal(new long[] { 10 }, seen);

            coins = 25;
            owner.NotifyProperty<UserDataProps.Coin>();
            Assert.Equal(new long[] { 10, 25 }, seen);

            var levels = new List<int>();
            reader.Listen<UserDataProps.Level>(e => levels.Add(e.level));
            // Level is never defined, so neither joining nor notifying sends a value.
            reader.NotifyProperty<UserDataProps.Level>();
            Assert.Empty(levels);
        }
    }
}
