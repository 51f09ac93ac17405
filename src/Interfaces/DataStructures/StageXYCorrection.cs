/*
 * Represents a stage XY offset with addition, subtraction and negation operators, each returning a
 * new instance. Values display in micrometres after scaling by 1e6, so they are held in metres.
 */
namespace Plugin.SEM.Interfaces.DataStructures
{
    public class StageXYCorrection : Delta<double>
    {
        public StageXYCorrection(double deltaX = 0, double deltaY = 0) : base(deltaX, deltaY)
        {
        }
        public StageXYCorrection(Pair<double> shift) : base(shift.X, shift.Y)
        {
        }
        public StageXYCorrection(Delta<double> correction) : base(correction.DeltaX, correction.DeltaY)
        {
        }
        public static StageXYCorrection operator +(StageXYCorrection input1, StageXYCorrection input2)
        {
            // There is no null check here, so a null operand throws NullReferenceException.
            return new StageXYCorrection(input1.DeltaX + input2.DeltaX, input1.DeltaY + input2.DeltaY);
        }

        public static StageXYCorrection operator -(StageXYCorrection input1, StageXYCorrection input2)
        {
            return new StageXYCorrection(input1.DeltaX - input2.DeltaX, input1.DeltaY - input2.DeltaY);
        }

        public static StageXYCorrection operator - (StageXYCorrection input1)
        {
            // The dynamic cast resolves input1 * -1 at run time, together with the constructor
            // overload that receives the result. If no matching multiplication operator exists, it
            // throws RuntimeBinderException.
            return new StageXYCorrection((dynamic)input1 * -1);
        }

        public override string ToString()
        {
            return $"x={DeltaX * 1000000:0.000} [um] y={DeltaY * 1000000:0.000} [um]";
        }
    }
}
