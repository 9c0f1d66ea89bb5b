/*
 * Holds one routed UI command that toggles a tile's fullscreen state. The command is created on
 * the first read of the property, and that same instance is returned afterwards, so every binding
 * and handler registered against it refers to one object.
 */
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace DramevanPlayer.Controls
{
    /// <summary>
    /// Custom implementation of routed commands for CustomTileView.
    /// </summary>
    public static class CustomTileViewCommands
    {
        private static RoutedUICommand toggleTileFullscreenState;

        /// <summary>
        /// The TileFullscreenStateCommand
        /// </summary>
        public static RoutedUICommand ToggleTileFullscreenState
        {
            get
            {
                if (toggleTileFullscreenState == null)
                {
                    toggleTileFullscreenState = new RoutedUICommand(
                        "Toggle TileFullscreenState",
                        "ToggleTileFullscreenState",
                        typeof(CustomTileViewCommands));
                }

                return toggleTileFullscreenState;
            }
        }
    }
}
