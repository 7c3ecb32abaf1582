/*
 * Marker in a document with its data list, ordering number, copy count, length and template.
 */
using System.Collections.Generic;

namespace Ralsalor.Domain.Entities
{
    public class Marker : IMarker
    {
        /// <summary>
        /// Backing field that lets the OrderingNumber setter also update Position.
        /// </summary>
        private int _orderingNumber;

        public Marker()
        {
            Data = new List<IMarkerData>();
        }

        public int Id { get; set; }

        public IList<IMarkerData> Data { get; }

        public int OrderingNumber
        {
            get => _orderingNumber;
            set
            {
                _orderingNumber = value;
                // Keeps Position zero-based, so ordering number 3 gives position 2; setting
                // Position directly does not change the ordering number.
                Position = _orderingNumber - 1;
            }
        }

        public int Position { get; set; }

        public int NumberOfCopies { get; set; }

        public decimal LengthInMillimeters { get; set; }

        public IMarkingDocument MarkingDocument { get; set; }

        public IMarkerTemplate MarkerTemplate { get; set; }
    }
}
