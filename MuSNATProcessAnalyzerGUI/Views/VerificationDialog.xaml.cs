/*
 * Window for key verification: it shows a client key, takes a verification key from the user and
 * exposes verify and cancel buttons, all bound to a VerificationVM it builds for itself. ViewModel
 * is backed by a dependency property so a descriptor can report its changes, which copy the new
 * model into VerificationVM and DataContext.
 */
using MuSNATProcessAnalyzerGUI.ViewModels;
using ReactiveUI;
using System.Windows;
using System.Windows.Controls;
using System.Reactive.Disposables;
using System.ComponentModel;

namespace MuSNATProcessAnalyzerGUI.Views
{
    /// <summary>
    /// Interaction logic for VerificationDialog.xaml
    /// </summary>
    public partial class VerificationDialog : Window, IViewFor<VerificationVM>
    {
        public VerificationVM VerificationVM { get; set; }

        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(VerificationVM), typeof(VerificationDialog), new PropertyMetadata(null));

        /// <summary>
        /// Descriptor used to subscribe to ViewModel value changes on a specific dialog instance.
        /// </summary>
        public static readonly DependencyPropertyDescriptor viewModelIsAvailable =
            DependencyPropertyDescriptor.FromProperty(ViewModelProperty, typeof(VerificationDialog));

        public VerificationVM ViewModel
        {
            get { return (VerificationVM)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        // Still required for IViewFor<T> compatibility
        object IViewFor.ViewModel
        {
            get { return ViewModel; }
            set { ViewModel = (VerificationVM)value; }
        }

        public VerificationDialog()
        {
            InitializeComponent();

            ViewModel = new VerificationVM(this);

            // Registered after the assignment above, so that first assignment does not run this
            // handler; only later ViewModel changes update VerificationVM and DataContext.
            viewModelIsAvailable.AddValueChanged(this, (sender, args) =>
            {
                VerificationVM = ViewModel;
                DataContext = VerificationVM;
            });

            this.WhenActivated(disposables =>
            {
                // The client key is display-only; the verification key binding that follows flows
                // both ways so typed text reaches the view model.
                this.OneWayBind(ViewModel,
                        m => m.ClientKey,
                        v => v.ClientKey.Text)
                    .DisposeWith(disposables);

                this.Bind(ViewModel,
                        m => m.VerificationKey,
                        v => v.VerificationKey.Text)
                    .DisposeWith(disposables);

                this.BindCommand(ViewModel,
                        m => m.VerifyCommand,
                        v => v.VerificationButton)
                    .DisposeWith(disposables);

                this.BindCommand(ViewModel,
                        m => m.CancelCommand,
                        v => v.CancelButton)
                    .DisposeWith(disposables);
            });
        }
    }
}
