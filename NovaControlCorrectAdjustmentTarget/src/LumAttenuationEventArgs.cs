/*
 * Event data holding an LED colour, an attenuation value and a synchro flag. It derives from
 * EventArgs for use with standard event handlers, and each property reads and writes its backing
 * field directly, without range checks.
 */
using System;
using Nova.Correct.ComputeCommon;
using Nova.Correct.Base;

namespace Nova.Control.Correct.AdjustmentTarget
{
    public class LumAttenuationEventArgs : EventArgs
    {
        private LEDColorType _ledColor = LEDColorType.Red;
        private double _attenuationValue = 0;
        private bool _isSynchro = false;

        public LEDColorType LEDColor
        {
            get { return _ledColor; }
            set { _ledColor = value; }
        }
        public double AttenuationValue
        {
            get { return _attenuationValue; }
            set { _attenuationValue = value; }
        }
        public bool IsSynchro
        {
            get { return _isSynchro; }
            set { _isSynchro = value; }
        }

        public LumAttenuationEventArgs()
        {
        }

        /// <summary>
        /// Leaves IsSynchro at its default of false, so set it afterwards if needed.
        /// </summary>
        public LumAttenuationEventArgs(LEDColorType LEDColor, double Attenuation)
        {
            _ledColor = LEDColor;
            _attenuationValue = Attenuation;
        }
    }
}
