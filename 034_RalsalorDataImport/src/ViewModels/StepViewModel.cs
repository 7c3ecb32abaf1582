/*
 * Describes one step of a data import sequence: a fixed number, title and description, a bindable
 * active flag, and two replaceable delegates that each return a step view model for moving back or
 * forward.
 */
using System;
using Prism.Mvvm;
using Ralsalor.DataImport.ViewModels.Steps;
namespace Ralsalor.DataImport.ViewModels
{
    public class StepViewModel : BindableBase
    {
        private bool isActive;
        private readonly byte stepNo;
        private readonly string title;
        private readonly string description;
        private Func<IDataImportStepViewModel> back;
        private Func<IDataImportStepViewModel> next;
        public StepViewModel(byte stepNo, string title, string description)
        {
            this.stepNo = stepNo;
            this.description = description;
            this.title = title;
        }
        public bool IsActive
        {
            get { return isActive; }
            set {
                // Returning on an unchanged value means PropertyChanged is raised only on a real
                // change.
                if (value == isActive) { return;}
                isActive = value;
                RaisePropertyChanged(nameof(IsActive));
            }
        }
        public byte StepNo
        {
            get { return stepNo; }
        }
        public string Title
        {
            get { return title; }
        }
        public string Description
        {
            get { return description; }
        }

        /// <summary>
        /// Back and Next stay null until assigned, and setting them raises no change notification,
        /// so bindings won't see a replaced delegate.
        /// </summary>
        public Func<IDataImportStepViewModel> Back
        {
            get {
                return back;
            }
            set { back = value; }
        }
        public Func<IDataImportStepViewModel> Next
        {
            get { return next; }
            set {
                next = value;
            }
        }
    }
}
