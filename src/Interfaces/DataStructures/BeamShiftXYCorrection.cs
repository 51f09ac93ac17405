/*
 * Keeps beam-shift offsets (BeamShiftXYCorrection, a Delta) apart from absolute beam-shift
 * positions (BeamShiftXYPosition, a Pair). Position plus or minus a correction gives a position,
 * and combining two positions gives a correction. Extensions converts between beam-shift and stage
 * corrections by rotating through an angle in degrees and flipping the sign. ToBeamShift rotates
 * by the negated angle, so it undoes ToStage. Values display in micrometres after scaling by 1e6,
 * so they are held in metres.
 */
using System;
using System.Runtime.Serialization;

namespace Plugin.SEM.Interfaces.DataStructures
{
    /// <summary>
    /// IsReference makes the data-contract serializer preserve shared object references.
    /// </summary>
    [DataContract(IsReference = true)]
    public class BeamShiftXYCorrection : Delta<double>
    {
        public BeamShiftXYCorrection(double deltaX = 0, double deltaY = 0) : base(deltaX, deltaY)
        {
        }

        public BeamShiftXYCorrection(Pair<double> shift) : base(shift.X, shift.Y)
        {
        }

        public BeamShiftXYCorrection(Delta<double> correction) : base(correction.DeltaX, correction.DeltaY)
        {
        }
        public BeamShiftXYCorrection Clone()
        {
            return new BeamShiftXYCorrection(DeltaX, DeltaY);
        }

        /// <summary>
        /// A null operand yields null instead of throwing. The position operators below have no
        /// such check.
        /// </summary>
        public static BeamShiftXYCorrection operator +(BeamShiftXYCorrection input1, BeamShiftXYCorrection input2)
        {
            if (input1 == null || input2 == null)
            {
                return null;
            }
            return new BeamShiftXYCorrection(input1.DeltaX + input2.DeltaX, input1.DeltaY + input2.DeltaY);
        }

        public static BeamShiftXYCorrection operator -(BeamShiftXYCorrection input1, BeamShiftXYCorrection input2)
        {
            if (input1 == null || input2 == null)
            {
                return null;
            }
            return new BeamShiftXYCorrection(input1.DeltaX - input2.DeltaX, input1.DeltaY - input2.DeltaY);
        }

        public override string ToString()
        {
            return $"x={DeltaX * 1000000:0.000} [um] y={DeltaY * 1000000:0.000} [um]";
        }
    }

    public class BeamShiftXYPosition : Pair<double>
    {
        public BeamShiftXYPosition(double x = 0.0, double y = 0.0) : base(x, y)
        {
        }
        public BeamShiftXYPosition(Pair<double> position) : base(position.X, position.Y)
        {
        }
        public BeamShiftXYPosition(Delta<double> position) : base(position.DeltaX, position.DeltaY)
        {
        }

        public static BeamShiftXYPosition operator +(BeamShiftXYPosition input1, BeamShiftXYCorrection input2)
        {
            return new BeamShiftXYPosition(input1.X + input2.DeltaX, input1.Y + input2.DeltaY);
        }

        /// <summary>
        /// The sum of two positions is returned as a correction, not a position.
        /// </summary>
        public static BeamShiftXYCorrection operator +(BeamShiftXYPosition input1, BeamShiftXYPosition input2)
        {
            return new BeamShiftXYCorrection(input1.X + input2.X, input1.Y + input2.Y);
        }

        public static BeamShiftXYPosition operator -(BeamShiftXYPosition input1, BeamShiftXYCorrection input2)
        {
            return new BeamShiftXYPosition(input1.X - input2.DeltaX, input1.Y - input2.DeltaY);
        }

        /// <summary>
        /// The result is the correction that moves input2 onto input1.
        /// </summary>
        public static BeamShiftXYCorrection operator -(BeamShiftXYPosition input1, BeamShiftXYPosition input2)
        {
            return new BeamShiftXYCorrection(input1.X - input2.X, input1.Y - input2.Y);
        }

        public override string ToString()
        {
            return $"x={X * 1000000:0.000} [um] y={Y * 1000000:0.000} [um]";
        }
    }

    public static class Extensions
    {
        private static double Rad2Deg(double x)
        {
            return 180 * x / Math.PI;
        }
        private static double Deg2Rad(double x)
        {
            return Math.PI * x / 180;
        }
        /// <summary>
        /// This computes the stage correction as minus the rotation of the beam-shift delta by
        /// alpha. For example, at alpha 90 degrees a delta of (1, 0) rotates to about (0, 1) and
        /// returns about (0, -1).
        /// </summary>
        public static StageXYCorrection ToStage(this BeamShiftXYCorrection beamShiftCorrection, double alphaDEG)
        {
            var alpha = Deg2Rad(alphaDEG); //Converting angle from degrees to radians
            var sinAlpha = Math.Sin(alpha);
            var cosAlpha = Math.Cos(alpha);
            var rotatedX = cosAlpha * beamShiftCorrection.DeltaX - sinAlpha * beamShiftCorrection.DeltaY;
            var rotatedY = sinAlpha * beamShiftCorrection.DeltaX + cosAlpha * beamShiftCorrection.DeltaY;
            return new StageXYCorrection(-1.0 * rotatedX, -1.0 * rotatedY);
        }

        public static BeamShiftXYCorrection ToBeamShift(this StageXYCorrection stageCorrection, double alphaDEG)
        {
            // Rotating by minus alpha and negating again reverses ToStage exactly, up to
            // floating-point rounding.
            var alpha = Deg2Rad(-alphaDEG); //Converting angle from degrees to radians
            var sinAlpha = Math.Sin(alpha);
            var cosAlpha = Math.Cos(alpha);
            var rotatedX = cosAlpha * stageCorrection.DeltaX - sinAlpha * stageCorrection.DeltaY;
            var rotatedY = sinAlpha * stageCorrection.DeltaX + cosAlpha * stageCorrection.DeltaY;
            return new BeamShiftXYCorrection(-1.0 * rotatedX, -1.0 * rotatedY);
        }
    }
}
