/*
 * Holds three light flags and a body-detection flag as plain get/set properties, with no checks or
 * change notification. Initialize sets all four to false, and MainPage calls it each time the page
 * is shown.
 */
namespace BluetoothClientWP8
{
    class StateManager
    {

        #region // BRILLO
        private bool redLightOn;
        public bool RedLightOn
        {
            get
            {
                return this.redLightOn;
            }
            set
            {
                this.redLightOn = value;
            }
        }

        private bool greenLightOn;
        public bool GreenLightOn
        {
            get
            {
                return this.greenLightOn;
            }
            set
            {
                this.greenLightOn = value;
            }
        }

        private bool yellowLightOn;
        public bool YellowLightOn
        {
            get
            {
                return this.yellowLightOn;
            }
            set
            {
                this.yellowLightOn = value;
            }
        }
        #endregion

        /// <summary>
        /// Like the light flags, this only changes when a caller sets it.
        /// </summary>
        private bool bodyDetected;
        public bool BodyDetected
        {
            get
            {
                return this.bodyDetected;
            }
            set
            {
                this.bodyDetected = value;
            }
        }

        /// <summary>
        /// Initialize state variables.
        /// </summary>
        public void Initialize()
        {
            // Assigns through the properties, so every flag is false after each call.
            this.RedLightOn = false;
            this.GreenLightOn = false;
            this.YellowLightOn = false;
            this.BodyDetected = false;
        }
    }
}
