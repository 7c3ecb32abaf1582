/*
 * Holds the state of one print job: the request it was made from, a response object created along
 * with it, a list of user actions, and flags for done, removed and retry. Assigning IsDone also
 * stamps FinishTime with the local clock, and that is the only way FinishTime changes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;


namespace Ralsalor.Printing.Servers
{
    public class PrintDocumentTask : IPrintDocumentTask
    {
        [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder",
            Justification = "Reviewed. Suppression is OK here.")]
        private bool _isDone;

        private readonly IList<IUserAction> _userActions;
        /// <summary>
        /// Stays at DateTime's default, MinValue, until IsDone is first assigned.
        /// </summary>
        private DateTime _finishTime;
        private readonly IPrintDocumentRequest _request;
        private readonly IPrintDocumentResponse _response;
        private bool _isRemoved;
        private bool _isRetry;

        /// <summary>
        /// The concrete request is stored behind its interface. The action list starts empty and
        /// the response is created here, so neither readonly field is ever null.
        /// </summary>
        public PrintDocumentTask(PrintDocumentRequest request)
        {
            _request = request;
            _userActions = new List<IUserAction>();
            _response = new PrintDocumentResponse();
        }

        public bool IsDone
        {
            get
            {
                return _isDone;
            }
            set
            {
                _isDone = value;

                // The timestamp is taken on every assignment, including false or a repeat of the
                // same value, so it records the last change of the flag rather than only
                // completion.
                FinishTime = DateTime.Now;
            }
        }

        public IList<IUserAction> UserActions
        {
            get
            {
                return _userActions;
            }
        }

        public DateTime FinishTime
        {
            get
            {
                return _finishTime;
            }

            // Private, so outside code can move FinishTime only through IsDone.
            private set
            {
                _finishTime = value;
            }
        }

        public IPrintDocumentRequest Request
        {
            get
            {
                return _request;
            }
        }

        public IPrintDocumentResponse Response
        {
            get
            {
                return _response;
            }
        }

        public bool IsRemoved
        {
            get
            {
                return _isRemoved;
            }

            set
            {
                _isRemoved = value;
            }
        }

        public bool Retry
        {
            get
            {
                return _isRetry;
            }

            set
            {
                _isRetry = value;
            }
        }
    }
}
