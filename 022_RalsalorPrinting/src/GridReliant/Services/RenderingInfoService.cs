/*
 * Tracks whether text should be rendered with bounding boxes. Two events both overwrite one flag,
 * so whichever event came last decides, and a null payload from either event turns the flag off.
 */
using System;
using Prism.Events;
using Ralsalor.Common.Extensions;
using Ralsalor.Common.Services;
using Ralsalor.Core.Events;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class RenderingInfoService : IRenderingInfoService
    {
        private bool _useBoundingBox;
        /// <summary>
        /// Serializes the event handlers' writes to the flag.
        /// </summary>
        private readonly object _lock = new object();

        public RenderingInfoService(IEventAggregator eventAggregator)
        {
            // Subscriptions start in the constructor, so events published before construction are
            // not seen.
            eventAggregator.GetEvent<Business.Events.SelectedMarkingDocumentEvent>().Subscribe(OnSelectedMarkingDocumentChanged);
            eventAggregator.GetEvent<SettingsChangedEvent<RenderingOption?>>().Subscribe(OnRenderingOptionsChanged);
        }

        private void OnRenderingOptionsChanged(RenderingOption? e)
        {
            lock (_lock)
            {
                if (e == null)
                {
                    _useBoundingBox = false;
                }
                else
                {
                    // Only Extent (the bounding box) turns bounding boxes on. Every other option turns them off.
                    _useBoundingBox = e == RenderingOption.Extent;
                }
            }
        }

        private void OnSelectedMarkingDocumentChanged(IMarkingDocument e)
        {
            lock (_lock)
            {
                if (e == null)
                {
                    _useBoundingBox = false;
                }
                else
                {
                    // The document's own setting replaces whatever an earlier rendering option
                    // change set.
                    _useBoundingBox = e.TextBoundingBoxRendering;
                }
            }
        }

        public bool UseBoundingBox => _useBoundingBox;
    }
}
