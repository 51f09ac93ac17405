/*
 * Tests the component-wise arithmetic, scalar comparisons, equality and copying of Pair, Delta and
 * DoublePair, plus the stage and beam-shift position and correction types. For those types,
 * position minus position gives a correction and position plus correction gives a position. A
 * beam-shift correction converts to a stage correction at a given scan rotation, and back again.
 * Text output shows metres as micrometres.
 */
using System;
using System.Globalization;
using Plugin.SEM.Interfaces;
using Plugin.SEM.Interfaces.DataStructures;
using Xunit;

namespace Plugin.SEM.Tests
{
    public class PairTests
    {
        [Fact]
        public void OperatorsWorkComponentWise()
        {
            var a = Pair.Create(7, 5);
            Assert.Equal(Pair.Create(9, 6), a + Pair.Create(2, 1));
            Assert.Equal(Pair.Create(5, 4), a - Pair.Create(2, 1));
            // Adding or subtracting a Delta shifts each component of the Pair: (7, 5) + (1, 2) =
            // (8, 7).
            Assert.Equal(Pair.Create(8, 7), a + new Delta<int>(1, 2));
            Assert.Equal(Pair.Create(6, 3), a - new Delta<int>(1, 2));
            Assert.Equal(Pair.Create(14, 10), a * 2);
            Assert.Equal(Pair.Create(14, 10), 2 * a);
            // For int components, division and modulo are integer operations: (7, 5) / 2 = (3, 2).
            // The C# remainder keeps the dividend's sign, so -7 % 3 = -1 and 5 % 3 = 2.
            Assert.Equal(Pair.Create(3, 2), a / 2);
            Assert.Equal(Pair.Create(-1, 2), Pair.Create(-7, 5) % 3);
            Assert.Equal(Pair.Create(-7, -5), -a);
            Assert.Equal(Pair.Create((short)7, (short)9), Pair.Create((short)3, (short)4) + Pair.Create((short)4, (short)5));
            // Integer division by zero throws DivideByZeroException.
            Assert.Throws<DivideByZeroException>(() => a / 0);

            var d = new Delta<double>(1.5, -2);
            Assert.Equal(new Delta<double>(-1.5, 2), -d);
            Assert.Equal(new Delta<double>(2.5, -1), d + new Delta<double>(1, 1));
            Assert.Equal(new Delta<double>(0.5, -3), d - new Delta<double>(1, 1));
            Assert.Equal(new Delta<double>(3, -4), 2.0 * d);
            Assert.Equal(new Delta<int>(3, -1), new Delta<int>(7, -3) / 2);
            Assert.Equal(new Delta<int>(1, 0), new Delta<int>(7, 3) % 3);

            var p = new DoublePair(3, 4);
            // Length is the Euclidean norm: sqrt(3*3 + 4*4) = 5.
            Assert.Equal(5, p.Length());
            Assert.Equal(new DoublePair(4, 6), p + new DoublePair(1, 2));
            Assert.Equal(new DoublePair(1.5, 2), p / 2);
            Assert.Equal(new DoublePair(-3, -4), -p);
            // DoublePair division by zero follows IEEE rules instead of throwing: 1 / 0 is
            // positive infinity and 0 / 0 is NaN.
            var byZero = new DoublePair(1, 0) / 0;
            Assert.True(double.IsPositiveInfinity(byZero.X) && double.IsNaN(byZero.Y));
        }

        [Fact]
        public void ScalarComparisonsNeedBothComponents()
        {
            var p = Pair.Create(3, -1);
            // A scalar comparison holds only if it holds for both components, so (3, -1) is
            // neither greater than nor less than 0.
            Assert.False(p > 0);
            Assert.False(p < 0);
            Assert.True(Pair.Create(2, 3) >= 2);
            Assert.True(Pair.Create(2, 3) <= 3);
            Assert.True(Pair.Create(1, 1) == 1);
            Assert.False(Pair.Create(1, 2) == 1);
            // != is the negation of ==. (1, 2) != 1 is true because only one component matches.
            Assert.True(Pair.Create(2, 3) != 1);
            Assert.True(Pair.Create(1, 2) != 1);
        }

        [Fact]
        public void EqualityAndHashFollowTheComponents()
        {
            Pair<int> none = null;
            // Comparing with a null Pair does not throw: null equals null, and a non-null pair
            // differs from null.
            Assert.True(none == null);
            Assert.True(Pair.Create(1, 2) != none);
            Assert.False(Pair.Create(1, 2).Equals(null));
            Assert.Equal(Pair.Create(1, 2).GetHashCode(), Pair.Create(1, 2).GetHashCode());
            Assert.NotEqual(Pair.Create(1, 2).GetHashCode(), Pair.Create(2, 1).GetHashCode());
            Assert.NotEqual(Pair.Create(1, 2), Pair.Create(2, 1));

            var nan = new Delta<double>(double.NaN, 0);
            // Equals of a Delta with itself holds despite the NaN component. == between two NaN
            // Deltas is false, because IEEE comparison of NaN always fails.
            Assert.True(nan.Equals(nan));
            Assert.False(nan == new Delta<double>(double.NaN, 0));
            Assert.Equal(new Delta<int>(1, 2).GetHashCode(), new Delta<int>(1, 2).GetHashCode());
        }

        [Fact]
        public void CopiesAreEqualButIndependent()
        {
            var original = Pair.Create(1, 2);
            var clone = original.Clone();
            var from = Pair.From(original);
            // Changing the clone leaves the original unchanged, so Clone copies the components.
            // Pair.From likewise returns a distinct, equal object.
            clone.X = 9;
            Assert.Equal(Pair.Create(1, 2), original);
            Assert.Equal(original, from);
            Assert.NotSame(original, from);
            // On null input, Pair.From throws NullReferenceException, whereas
            // DoublePair.CreateFrom returns null.
            Assert.Throws<NullReferenceException>(() => Pair.From<int>(null));

            var doublePair = new DoublePair(1, 2);
            var created = DoublePair.CreateFrom(doublePair);
            Assert.Equal(doublePair, created);
            Assert.NotSame(doublePair, created);
            Assert.Null(DoublePair.CreateFrom(null));
        }
    }

    public class StageAndBeamShiftTests
    {
        [Fact]
        public void BeamShiftTurnsIntoTheNegatedRotatedStageMoveAndBack()
        {
            // At 90 degrees the beam shift (1e-6, 0) becomes the stage move (0, -1e-6). Comparing
            // to 12 decimal places allows for floating-point rounding.
            var stage = new BeamShiftXYCorrection(1e-6, 0).ToStage(90);
            Assert.Equal(0, stage.DeltaX, 12);
            Assert.Equal(-1e-6, stage.DeltaY, 12);

            // ToBeamShift and ToStage at the same rotation undo each other, so the round trip
            // returns the starting correction.
            var back = new StageXYCorrection(3e-6, -2e-6).ToBeamShift(33).ToStage(33);
            Assert.Equal(3e-6, back.DeltaX, 12);
            Assert.Equal(-2e-6, back.DeltaY, 12);
        }

        [Fact]
        public void PositionsAndCorrectionsCombine()
        {
            // (5, 3) - (2, 1) gives the correction (3, 2), and (1, 1) + (2, -1) gives the position
            // (3, 0).
            StageXYCorrection difference = new StageXYPosition(5, 3) - new StageXYPosition(2, 1);
            Assert.Equal(new StageXYCorrection(3, 2), difference);
            StageXYPosition moved = new StageXYPosition(1, 1) + new StageXYCorrection(2, -1);
            Assert.Equal(new StageXYPosition(3, 0), moved);
            Assert.Equal(new StageXYCorrection(-1, 2), -new StageXYCorrection(1, -2));
            // Negation returns a StageXYCorrection, not only a value with the negated components.
            Assert.IsType<StageXYCorrection>(-new StageXYCorrection(1, -2));
            // Null operands are handled differently by type. Stage correction plus null throws,
            // while the beam-shift operators return null for a null operand.
            Assert.Throws<NullReferenceException>(() => new StageXYCorrection(1, 1) + null);

            BeamShiftXYCorrection shift = new BeamShiftXYPosition(5, 3) - new BeamShiftXYPosition(2, 1);
            Assert.Equal(new BeamShiftXYCorrection(3, 2), shift);
            Assert.Equal(new BeamShiftXYPosition(1, 4), new BeamShiftXYPosition(3, 3) - new BeamShiftXYCorrection(2, -1));
            Assert.Null(shift + null);
            Assert.Null(null - shift);
        }

        [Fact]
        public void TextIsInMicrometres()
        {
            // The invariant culture fixes the decimal point in the expected text. Metres are shown
            // as micrometres with three decimals, so 0.0000125 prints as 12.500.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.Equal("x=12.500 [um] y=-1.000 [um]", new StageXYPosition(0.0000125, -1e-6).ToString());
            Assert.Equal("x=12.500 [um] y=-1.000 [um]", new StageXYCorrection(0.0000125, -1e-6).ToString());
            Assert.Equal("x=12.500 [um] y=-1.000 [um]", new BeamShiftXYPosition(0.0000125, -1e-6).ToString());
            Assert.Equal("x=12.500 [um] y=-1.000 [um]", new BeamShiftXYCorrection(0.0000125, -1e-6).ToString());
        }
    }
}
