using System;

namespace BLEConsole.InputCommands
{
    // Command input is viewed as a potentially endless string of inputs and outputs,
    // each of which processes its args accordingly and responds with the input to
    // the result, so as to allow the original program to modify provided user input
    // as it pertains to the command in question.
    public abstract class Command
    {
        /// <summary>
        /// Derived commands must implement this method to provide the correct
        /// logic for the particular command.
        /// </summary>
        /// <param name="args"></param>
        protected abstract int Execute(Input input, string[] args);

        /// <summary>
        /// The return value is the number of args consumed after the command word. A return of 0
        /// means the command did nothing.
        /// </summary>
        public int Invoke(Input input, string[] args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            return this.Execute(input, args);
        }
    }
}
