/*
 * Holds a stage XY position in meters and defines its arithmetic with StageXYCorrection. Adding or
 * subtracting a correction moves a position, while adding or subtracting two positions gives a
 * correction.
 */
using System.Runtime.Serialization;

namespace Plugin.SEM.Interfaces.DataStructures
{
    /// <summary>
    /// IsReference makes the data contract serializer keep shared object references instead of
    /// writing duplicate copies.
    /// </summary>
    [DataContract(IsReference = true)]
    public class StageXYPosition : Pair<double>
    {

        public StageXYPosition(double x = 0, double y = 0) : base(x, y)
        {

        }

        public StageXYPosition(Pair<double> position) : base(position.X, position.Y)
        {

        }


        public StageXYPosition(Delta<double> position) : base(position.DeltaX, position.DeltaY)
        {

        }

        public static StageXYPosition operator +(StageXYPosition input1, StageXYCorrection input2)
        {
            return new StageXYPosition(input1.X + input2.DeltaX, input1.Y + input2.DeltaY);
        }

        public static StageXYCorrection operator +(StageXYPosition input1, StageXYPosition input2)
        {
            return new StageXYCorrection(input1.X + input2.X, input1.Y + input2.Y);
        }

        public static StageXYPosition operator -(StageXYPosition input1, StageXYCorrection input2)
        {
            return new StageXYPosition(input1.X - input2.DeltaX, input1.Y - input2.DeltaY);
        }

        /// <summary>
        /// The difference of two positions is the offset from input2 to input1, returned as a
        /// correction.
        /// </summary>
        public static StageXYCorrection operator -(StageXYPosition input1, StageXYPosition input2)
        {
            return new StageXYCorrection(input1.X - input2.X, input1.Y - input2.Y);
        }

        public override string ToString()
        {
            // Scaling by 1e6 prints meters as micrometers, so X=0.0000125 gives x=12.500 [um].
            return $"x={X*1e6:0.000} [um] y={Y*1e6:0.000} [um]";
        }


    }
}
