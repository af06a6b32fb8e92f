/*
 * A plain container of twelve float values: a Lum, Cx and Cy triple for each of R, G, B and W,
 * exposed as read-write properties over private fields. Nothing is computed or validated, so
 * callers must fill in every value they rely on. An instance from the parameterless constructor
 * reads 0 for every value.
 */
namespace Nova.Control.Correct.AdjustmentTarget
{
    public class TargetGamutInfo
    {
        public float RLum
        {
            get { return rLum; }
            set { rLum = value; }
        }
        public float RCx
        {
            get { return rCx; }
            set { rCx = value; }
        }
        public float RCy
        {
            get { return rCy; }
            set { rCy = value; }
        }
        public float GLum
        {
            get { return gLum; }
            set { gLum = value; }
        }
        public float GCx
        {
            get { return gCx; }
            set { gCx = value; }
        }
        public float GCy
        {
            get { return gCy; }
            set { gCy = value; }
        }
        public float BLum
        {
            get { return bLum; }
            set { bLum = value; }
        }
        public float BCx
        {
            get { return bCx; }
            set { bCx = value; }
        }
        public float BCy
        {
            get { return bCy; }
            set { bCy = value; }
        }
        /// <summary>
        /// The W triple uses underscore-prefixed fields, unlike R, G and B, but its properties
        /// behave the same way.
        /// </summary>
        public float WLum
        {
            get { return _wLum; }
            set { _wLum = value; }
        }
        public float WCx
        {
            get { return _wCx; }
            set { _wCx = value; }
        }
        public float WCy
        {
            get { return _wCy; }
            set { _wCy = value; }
        }

        /// <summary>
        /// The explicit 0 on the Lum fields equals the C# default that every other field here also
        /// gets, so all twelve values start at zero.
        /// </summary>
        private float rLum = 0;
        private float rCx;
        private float rCy;
        private float gLum = 0;
        private float gCx;
        private float gCy;
        private float bLum = 0;
        private float bCx;
        private float bCy;
        private float _wLum;
        private float _wCx;
        private float _wCy;


        public TargetGamutInfo()
        {
        }
    }
}
