/*
 * Holds a stage position: X and Y from StageXYPosition, plus optional Z, R, AT and BT and a
 * non-nullable scan rotation, with angles in degrees. The constructors chain down to the
 * seven-argument one, and the static Clone copies every field into a new instance.
 */
namespace Plugin.SEM.Interfaces.DataStructures
{
    /// <summary>
    /// Stage XYZ and rotation data: R, AT, BT, and ScanRotation
    /// </summary>
    public class AcquisitionPosition : StageXYPosition
    {
        public double? Z { get; set; }
        public double? R_Deg { get; set; }

        public double? AT_Deg { get; set; }
        public double? BT_Deg { get; set; }
        public double ScanRotation_Deg { get; set; }

        /// <summary>
        /// Three doubles bind to the three-parameter constructor, so Z, R_Deg, AT_Deg and BT_Deg
        /// all end up null.
        /// </summary>
        public AcquisitionPosition() : this(0.0, 0.0, 0.0)
        {

        }

        /// <summary>
        /// This passes null for R, unlike the seven-argument constructor whose default for R is
        /// 0.0.
        /// </summary>
        public AcquisitionPosition(double x = 0.0, double y = 0.0, double scanRotationInDegrees = 0.0) : this(x, y, null, null, null, null, scanRotationInDegrees)
        {

        }

        public AcquisitionPosition(double x = 0.0, double y = 0.0, double? z = null, double? rInDeg = 0.0, double? atInDeg = null, double? btInDeg = null, double scanRotationInDegrees = 0.0) : base(x, y)
        {
			Z = z;
			R_Deg = rInDeg;
			AT_Deg = atInDeg;
			BT_Deg = btInDeg;
            ScanRotation_Deg = scanRotationInDegrees;
		}


		public override string ToString()
        {
			// Z is scaled by 1e6 for the micrometre display, so it is held in metres. A null Z
			// prints as empty.
			return string.Format("{0}, Z={1:0.000} [um], R={2}, AT={3}, BT={4}, ScanR={5}", base.ToString(), Z*1e6,
                R_Deg, AT_Deg, BT_Deg, ScanRotation_Deg);
        }

        public static AcquisitionPosition Clone(AcquisitionPosition position)
        {
            // A null position throws NullReferenceException.
            return new AcquisitionPosition(position.X, position.Y, position.Z, position.R_Deg, position.AT_Deg, position.BT_Deg, position.ScanRotation_Deg);
        }
    }
}
