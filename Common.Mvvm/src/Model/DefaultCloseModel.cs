/*
 * Default close model: both CloseCommand and direct Close calls raise WindowClosed, which
 * RegisterDataContext turns into closing the window. With no subscriber, nothing happens.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;

namespace Common.Mvvm.Model
{
    public class DefaultCloseModel : IViewCloseModel
    {
        #region IViewCloseModel
        public event WindowClosedHandel WindowClosed;
        public ICommand CloseCommand { get; set; }
        #endregion IViewCloseModel


        public DefaultCloseModel()
        {
            this.CloseCommand = new RelayCommand(this.Close);
        }

        #region IViewCloseModel
        public void Close()
        {
            this.WindowClosed?.Invoke();
        }
        #endregion IViewCloseModel
    }
}
