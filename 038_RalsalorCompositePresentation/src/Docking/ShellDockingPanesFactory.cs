/*
 * Places panes that implement IPaneModel, other than document panes, into a pane group chosen by
 * their declared DockState, and hands every other pane to the base factory. Docked positions reuse
 * an existing group, found among the docking's split items by control name. Floating positions get
 * a new split container holding a new group, which is added to the docking. AddPane then makes the
 * pane floating, so the pane is always in a group before it is floated.
 */
namespace Ralsalor.CompositePresentation.Docking
{
    using System;
    using System.Linq;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.Docking;
    using Ralsalor.Core;
    
    
    public class ShellDockingPanesFactory : DockingPanesFactory
    {
        protected override void AddPane(RadDocking radDocking, RadPane pane)
        {
            var paneModel = pane as IPaneModel;
            // Document panes go to the base factory even when they implement IPaneModel.
            if (paneModel != null && !(pane is RadDocumentPane))
            {
                GetPaneGroup(paneModel.Position, radDocking).Items.Add(pane);

                if (paneModel.Position == DockState.FloatingDockable)
                {
                    pane.MakeFloatingDockable();
                }
                else if (paneModel.Position == DockState.FloatingOnly)
                {
                    pane.MakeFloatingOnly();
                }
                // Returning here keeps base.AddPane from adding the same pane a second time.
                return;
            }

            base.AddPane(radDocking, pane);
        }

        private static RadPaneGroup GetPaneGroup(DockState dockState, RadDocking radDocking)
        {
            RadPaneGroup paneGroup;
            switch (dockState)
            {
                case DockState.DockedTop:
                {
                    // Takes the first RadPaneGroup among the split items whose control name equals
                    // the looked-up name. FirstOrDefault gives null when none matches.
                    paneGroup = radDocking.SplitItems.OfType<RadPaneGroup>().FirstOrDefault(group => group.Control.Name == y.jt(22042));
                    break;
                }
                case DockState.DockedRight:
                {
                    paneGroup = radDocking.SplitItems.OfType<RadPaneGroup>().FirstOrDefault(group => group.Control.Name == y.jt(22017));
                    break;
                }
                case DockState.DockedLeft:
                {
                    paneGroup = radDocking.SplitItems.OfType<RadPaneGroup>().FirstOrDefault(group => group.Control.Name == y.jt(22029));
                    break;
                }
                case DockState.FloatingDockable:
                {
                    // Both floating cases build the same container. They differ only in the float
                    // call that AddPane makes afterwards.
                    var split = radDocking.GeneratedItemsFactory.CreateSplitContainer();
                    paneGroup = radDocking.GeneratedItemsFactory.CreatePaneGroup();
                    split.Items.Add(paneGroup);
                    radDocking.Items.Add(split);
                    break;
                }
                case DockState.FloatingOnly:
                {
                    var split = radDocking.GeneratedItemsFactory.CreateSplitContainer();
                    paneGroup = radDocking.GeneratedItemsFactory.CreatePaneGroup();
                    split.Items.Add(paneGroup);
                    radDocking.Items.Add(split);
                    break;
                }
                default:
                {
                    // Any other DockState, such as DockedBottom, ends up here.
                    throw new ArgumentException(y.jt(22089));
                }
            }

            return paneGroup;
        }
    }
}
