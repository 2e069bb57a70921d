namespace BelviLix.Plugins.Models.Shunt
{
    /// <summary>
    /// Pipe data and end condition parameters
    /// </summary>
    public class PipeSelectionData
    {
        /// <summary>
        /// Construct object
        /// </summary>
        /// <param name="prompt"></param>
        public PipeSelectionData( string prompt )
        {
            // The caption is set to an empty string, not null, so it is never null.
            Prompt = prompt;
            Caption = string.Empty;
        }

        /// <summary>
        /// Construct object with caption
        /// </summary>
        /// <param name="prompt"></param>
        /// <param name="caption"></param>
        public PipeSelectionData( string prompt, string caption )
        {
            Prompt = prompt;
            Caption = caption;
        }

        /// <summary>
        /// Prompt data for selection window
        /// </summary>
        public string Prompt
        {
            get;
            // Prompt and caption are set only by the constructors.
            private set;
        }

        /// <summary>
        /// Window caption
        /// </summary>
        public string Caption
        {
            get;
            private set;
        }

        /// <summary>
        /// ID of the system
        /// </summary>
        public string SystemID
        {
            get;
            set;
        }

        /// <summary>
        /// Pressure in kPa
        /// </summary>
        public double Pressure
        {
            // Stored in kPa, unlike the circuit classes, which serialize Pa.
            get;
            set;
        }

        /// <summary>
        /// Temperature of media in Celcium
        /// </summary>
        public double Temperature
        {
            get;
            set;
        }

        /// <summary>
        /// Flow value in l/s
        /// </summary>
        public double Flow
        {
            get;
            set;
        }
    }
}
