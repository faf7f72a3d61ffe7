// Stand-in for the Rewired input library: player 0, the input the host feeds this frame, and the
// enabled state of map categories.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public enum ControllerType
    {
        Keyboard,
        Mouse,
        Joystick,
        Custom
    }

    public static class ReInput
    {
        static readonly List<(string action, ControllerType type)> input = new List<(string, ControllerType)>();

        static ReInput() => Engine.EndOfFrame += input.Clear;

        public static PlayerHelper players { get; private set; } = new PlayerHelper();

        /// <summary>Host side: ACTION comes from a controller of this type in the coming frame.</summary>
        public static void Feed(string action, ControllerType type) => input.Add((action, type));

        public static void Reset()
        {
            input.Clear();
            players = new PlayerHelper();
        }

        internal static bool Fed(string action, ControllerType type) => input.Contains((action, type));
    }

    public class PlayerHelper
    {
        public IList<Player> Players { get; } = new List<Player> { new Player() };

        public Player GetPlayer(int playerId) => Players[playerId];
    }

    public class Player
    {
        public ControllerHelper controllers { get; } = new ControllerHelper();

        public bool IsCurrentInputSource(string actionName, ControllerType controllerType) => ReInput.Fed(actionName, controllerType);
    }

    public class ControllerHelper
    {
        public MapHelper maps { get; } = new MapHelper();
    }

    public class MapHelper
    {
        readonly Dictionary<string, bool> enabled = new Dictionary<string, bool>();

        public void SetMapsEnabled(bool state, string categoryName) => enabled[categoryName] = state;

        /// <summary>Whether the category's maps are on (they start on).</summary>
        public bool IsEnabled(string categoryName) => !enabled.TryGetValue(categoryName, out var on) || on;
    }
}
