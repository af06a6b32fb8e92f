/*
 * Event data holding an LED colour, a chroma sacrifice type, a synchro flag and an attenuation
 * value. It derives from EventArgs, so it can be the second argument of a standard event handler.
 * Each property reads and writes its private field directly, with no validation.
 */
using System;
using Nova.Correct.ComputeCommon;
using Nova.Correct.Base;

namespace Nova.Control.Correct.AdjustmentTarget
{
    public class ChromaSacrificeEventArgs : EventArgs
    {
        /// <summary>
        /// Field defaults apply wherever a constructor leaves a value unset: Red, None, false, and
        /// 0 for the attenuation, which has no initializer.
        /// </summary>
        private LEDColorType _ledColor = LEDColorType.Red;
        private ChromaSacrificeType _chromaSacrifice = ChromaSacrificeType.None;
        private bool _isSynchro = false;
        private double _attenuationValue;

        public LEDColorType LEDColor
        {
            get { return _ledColor; }
            set { _ledColor = value; }
        }
        public ChromaSacrificeType ChromaSacrifice
        {
            get { return _chromaSacrifice; }
            set { _chromaSacrifice = value; }
        }
        public bool IsSynchro
        {
            get { return _isSynchro; }
            set { _isSynchro = value; }
        }
        public double AttenuationValue
        {
            get { return _attenuationValue; }
            set { _attenuationValue = value; }
        }

        public ChromaSacrificeEventArgs()
        {
        }

        /// <summary>
        /// Sets only the colour and sacrifice type, so IsSynchro stays false and AttenuationValue
        /// stays 0 until they are set through the properties.
        /// </summary>
        public ChromaSacrificeEventArgs(LEDColorType LEDColor, ChromaSacrificeType Sacrifice)
        {
            _ledColor = LEDColor;
            _chromaSacrifice = Sacrifice;
        }
    }
}
