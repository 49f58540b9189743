using GalaSoft.MvvmLight.Helpers;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Common.Mvvm.Extensions
{
    public sealed class RelayCommandEx : ICommand
    {
        private readonly Func<object, bool> _CanExecute;
        private readonly Action<object> _ExecuteAction;
        /// <summary>
        /// This lock guards _IsExecuting, which is read and written from the thread-pool task and
        /// from UI callers.
        /// </summary>
        private readonly object _SyncLock = new object();

        private bool _IsExecuting;
        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommandEx" /> class.
        /// </summary>
        /// <see cref="RelayCommand"/>
        /// <remarks>
        /// The added functionality in this command: If <see cref="ICommand.Execute(object)" /> is
        /// called while `execute` is already executing, the call will be ignored.
        /// </remarks>
        /// <param name="execute">Execution logic.</param>
        public RelayCommandEx(Action<object> execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommandEx" /> class.
        /// </summary>
        /// <see cref="RelayCommand"/>
        /// <remarks>
        /// The added functionality in this command: If <see cref="ICommand.Execute(object)" /> is
        /// called while `execute` is already executing, the call will be ignored.
        /// </remarks>
        /// <param name="execute">Execution logic.</param>
        /// <param name="canExecute">Execution status logic.</param>
        public RelayCommandEx(Action<object> execute, Func<object, bool> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));
            _CanExecute = canExecute;
            // The wrapper checks canExecute again at dispatch time, because the state may have
            // changed between CanExecute and the actual run.
            _ExecuteAction = parameter => {
                if (_CanExecute?.Invoke(parameter) ?? true)
                {
                    execute.Invoke(parameter);
                }
            };
        }


        public event EventHandler CanExecuteChanged
        {
            // Requery is driven by CommandManager, so the UI re-evaluates CanExecute on its
            // general requery cycle. InvalidateRequerySuggested forces one.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
        public bool IsExecuting
        {
            get
            {
                lock (_SyncLock)
                {
                    return _IsExecuting;
                }
            }
            private set
            {
                lock (_SyncLock)
                {
                    _IsExecuting = value;
                }
            }
        }

        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // While an execution is in flight the command reports disabled, which disables bound
            // buttons.
            if (IsExecuting)
                return false;
            return _CanExecute == null || _CanExecute(parameter);
        }
        public bool CanExecute()
        {
            return CanExecute(null);
        }
        public void Execute(object parameter)
        {
            ExecuteAsync(parameter);
        }
        public void Execute()
        {
            ExecuteAsync(null);
        }



        public System.Runtime.CompilerServices.ConfiguredTaskAwaitable ExecuteAsync(object parameter)
        {
            return System.Threading.Tasks.Task.Run(async () =>
            {
                // The check and the set share one lock acquisition, so of two racing calls only
                // one passes.
                lock (_SyncLock)
                {
                    if (_IsExecuting)
                        return;
                    _IsExecuting = true;
                }
                try
                {
                    // This awaits the dispatcher operation, so IsExecuting stays true until the
                    // action finishes on the UI thread. If Application.Current is null, awaiting a
                    // null operation throws NullReferenceException.
                    await Application.Current?.Dispatcher.BeginInvoke(_ExecuteAction, DispatcherPriority.Normal, parameter);
                }
                catch (Exception)
                {
                    // Exceptions are rethrown inside the Task.Run task. Execute discards that
                    // task, so callers of Execute never see them.
                    throw;
                }
                finally
                {
                    IsExecuting = false;
                    // Requery is raised on the UI thread, where the bound controls listen.
                    DispatcherHelper.InvokeAsync(CommandManager.InvalidateRequerySuggested);
                }
            }).ConfigureAwait(true);
        }

        public System.Runtime.CompilerServices.ConfiguredTaskAwaitable ExecuteAsync()
        {
            return ExecuteAsync(null);
        }
    }
}
