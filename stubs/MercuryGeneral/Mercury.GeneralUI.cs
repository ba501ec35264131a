// Stand-in for the suite's CalroVex.Mercury.GeneralUI library (not in this repository): only the members the plug-in uses.

namespace CalroVex.Mercury.GeneralUI
{
    /// <summary>The real-time tool window: a dockable panel showing the instrument's control-panel view.</summary>
    public class MercuryRealTimePanel : CalroVex.Utils.IDockCntrl
    {
        /// <summary>Creates the panel around its content.</summary>
        /// <param name="content">the view shown in the panel (may be null)</param>
        public MercuryRealTimePanel(System.Windows.UIElement content)
        {
            Content = content;
        }

        /// <summary>The view shown in the panel.</summary>
        public System.Windows.UIElement Content { get; }

        /// <summary>The width the panel opens with.</summary>
        public int InitialWidth { get; set; }

        /// <summary>The panel's current width.</summary>
        public int Width { get; private set; }

        /// <summary>Puts the panel back to its initial width.</summary>
        public void ResetWidth()
        {
            Width = InitialWidth;
        }
    }
}
