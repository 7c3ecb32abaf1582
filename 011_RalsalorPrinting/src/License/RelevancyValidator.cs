using System;

namespace Ralsalor.Printing.License
{
    /// <summary>
    /// Uses the licence state and the licence stop date that the ribbon module registers in the
    /// container (a bool and a DateTime).
    /// </summary>
    public class RelevancyValidator : IRelevancyValidator
    {
        private readonly bool _isLicensed;
        private readonly DateTime _deactivationDate;

        public RelevancyValidator(bool isLicensed, DateTime deactivationDate)
        {
            _isLicensed = isLicensed;
            _deactivationDate = deactivationDate;
        }

        /// <summary>
        /// False without a licence, and false from the stop date on, compared in local time as
        /// the ribbon module does.
        /// </summary>
        public bool IsRelevant()
        {
            return _isLicensed && DateTime.Now < _deactivationDate;
        }
    }
}
