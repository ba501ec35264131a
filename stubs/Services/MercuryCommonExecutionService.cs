// Stand-in for the suite's CalroVex.MercuryCommonExecutionService library (not in this repository): only the members the plug-in uses.
using System;
using System.Windows.Input;

namespace CalroVex.MercuryCommonExecutionService
{
    /// <summary>Runs the queued tests on the instrument.</summary>
    public interface IExecutionService
    {
        /// <summary>The test being run (null when none is).</summary>
        CalroVex.MercuryCommonTestService.ITest CurrentTest { get; set; }

        /// <summary>True while a test is running.</summary>
        bool IsRunning { get; set; }

        /// <summary>Stops the queue once the current test has finished.</summary>
        ICommand StopAfterCurrent { get; }

        /// <summary>Stops the current test and goes on with the next one.</summary>
        ICommand StopCurrentContinueNext { get; }
    }

    /// <summary>The execution service: holds the test being run and the stop commands.</summary>
    public class ExecutionService : CalroVex.MercuryCommonExecutionService.IExecutionService
    {
        /// <summary>The test being run (null when none is).</summary>
        public CalroVex.MercuryCommonTestService.ITest CurrentTest { get; set; }

        /// <summary>True while a test is running.</summary>
        public bool IsRunning { get; set; }

        /// <summary>Stops the queue once the current test has finished.</summary>
        public ICommand StopAfterCurrent { get; } = new CalroVex.MercuryCommonExecutionService.ExecutionCommand();

        /// <summary>Stops the current test and goes on with the next one.</summary>
        public ICommand StopCurrentContinueNext { get; } = new CalroVex.MercuryCommonExecutionService.ExecutionCommand();
    }

    /// <summary>A command of the execution service that is always available and counts how often it was asked to run.</summary>
    public class ExecutionCommand : ICommand
    {
        /// <summary>Raised when whether the command can run changes (it never does).</summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        /// <summary>How many times the command was asked to run.</summary>
        public int TimesExecuted { get; private set; }

        /// <summary>Always true.</summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>Records that the command was asked to run.</summary>
        public void Execute(object parameter)
        {
            TimesExecuted++;
        }
    }
}
