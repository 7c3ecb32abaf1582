/*
 * Reports a Falcon device's status through the shared printer status interface. The GRBL state,
 * current Y position and the printing, error and ribbon flags are plain values set from outside,
 * while the ribbon name and amount are fixed.
 */
using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.EngravingDevices.Model
{
    public class FalconDeviceStatus : IPrinterStatus
    {
        private GrblStates m_GrblState;
        private decimal m_CurrentYPosition;
        private bool m_IsPrinting;
        private bool m_IsError;
        private bool m_IsRibbonValid;
        /// <summary>
        /// Stays null until assigned; unlike the identity strings elsewhere it has no empty-string
        /// default.
        /// </summary>
        private string m_ErrorMessage;

        public GrblStates GrblState
        {
            get { return m_GrblState; }
            set { m_GrblState = value; }
        }

        public decimal CurrentYPosition
        {
            get { return m_CurrentYPosition; }
            set { m_CurrentYPosition = value; }
        }

        public bool IsPrinting
        {
            get { return m_IsPrinting; }
            set { m_IsPrinting = value; }
        }

        public bool IsError
        {
            get { return m_IsError; }
            set { m_IsError = value; }
        }

        public bool IsRibbonValid 
        {
            get { return m_IsRibbonValid; } 
            set { m_IsRibbonValid = value;}
        }

        public string RibbonName 
        {
            // No ribbon name is tracked here, so the result is always an empty string.
            get { return string.Empty;}
        }

        public int RibbonAmountInPercentages 
        {
            // Always reports zero percent, as no ribbon amount is tracked.
            get { return 0; }
        }

        public string ErrorMessage
        {
            get { return m_ErrorMessage; }
            set { m_ErrorMessage = value; }
        }
    }
}
