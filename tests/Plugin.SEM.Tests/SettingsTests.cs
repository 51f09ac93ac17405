/*
 * Tests the setting and position types: AqSetting defaults, filling in of missing scan parameters,
 * copies and text, then the CSV and info text of absolute and relative optical settings,
 * AcquisitionPosition construction and cloning, and copying between TileInfo and PlaneInfo.
 * Lengths are held in metres and times in seconds, while the text shows micrometres, millimetres
 * or nanoseconds. Tests that compare text set the invariant culture first so the decimal point and
 * number format are fixed.
 */
using System;
using System.Globalization;
using Plugin.SEM.Interfaces;
using Plugin.SEM.Interfaces.DataStructures;
using Xunit;

namespace Plugin.SEM.Tests
{
    public class AqSettingTests
    {
        [Fact]
        public void DefaultsAreA20MicrometreSquareAt1024()
        {
            var setting = new AqSetting();
            // 20e-6 m is a 20 micrometre field, and 800e-9 s is an 800 ns dwell time.
            Assert.Equal(20e-6, setting.HFV);
            Assert.Equal(20e-6, setting.VFV);
            Assert.Equal(Pair.Create(1024, 1024), setting.Resolution);
            Assert.Equal(new[] { 1 }, setting.NumberOfFrames);
            Assert.Equal(800e-9, setting.DwellTime);
            Assert.Equal(8, setting.BitDepth);
        }

        [Fact]
        public void MissingParametersAreFilledInOrder()
        {
            var fromVfv = AqSetting.CreateAndFillMissing(0, 5e-6, 2000, 1000, 1);
            // HFV comes from VFV and the resolution ratio: 5e-6 * 2000 / 1000 = 10e-6.
            Assert.Equal(10e-6, fromVfv.HFV, 15);

            // With no field and no resolution known, the resolution falls back to 1000x1000 and
            // both fields to 1e-6.
            var nothingKnown = AqSetting.CreateAndFillMissing(0, 0, 0, 0, 1);
            Assert.Equal(Pair.Create(1000, 1000), nothingKnown.Resolution);
            Assert.Equal(1e-6, nothingKnown.HFV);
            Assert.Equal(1e-6, nothingKnown.VFV);

            // When only the X resolution is known, Y copies it to give 500x500, and the fields
            // fall back to 1e-6.
            var onlyResX = AqSetting.CreateAndFillMissing(0, 0, 500, 0, 1);
            Assert.Equal(Pair.Create(500, 500), onlyResX.Resolution);
            Assert.Equal(1e-6, onlyResX.HFV);
            Assert.Equal(1e-6, onlyResX.VFV);

            // With both fields known but no resolution, the resolution follows the field ratio:
            // 4e-6 by 2e-6 gives 1000x500.
            var onlyFields = AqSetting.CreateAndFillMissing(4e-6, 2e-6, 0, 0, 1);
            Assert.Equal(Pair.Create(1000, 500), onlyFields.Resolution);

            // A missing Y resolution comes from X and the field ratio: 1000 * 1e-6 / 3e-6 = 333.3,
            // stored as the integer 333.
            var resYFromRatio = AqSetting.CreateAndFillMissing(3e-6, 1e-6, 1000, 0, 1);
            Assert.Equal(333, resYFromRatio.Resolution.Y);

            // The last argument sets the number of NumberOfFrames entries, each starting at 1. A
            // negative count throws OverflowException, as creating an array with a negative size
            // does.
            Assert.Throws<OverflowException>(() => new AqSetting(1, 1, 1, 1, -1));
        }

        [Fact]
        public void CopySharesNothingWithTheSource()
        {
            var setting = new AqSetting(1e-5, 2e-5, 512, 1024, 2) { DwellTime = 1e-6, BitDepth = 16 };
            // Changing the copy's Resolution and frame array leaves the source unchanged, so
            // MakeCopy duplicates both objects. Dwell time, bit depth and VFV carry over.
            var copy = setting.MakeCopy();
            copy.Resolution.X = 1;
            copy.NumberOfFrames[1] = 7;
            Assert.Equal(512, setting.Resolution.X);
            Assert.Equal(1, setting.NumberOfFrames[1]);
            Assert.Equal(1e-6, copy.DwellTime);
            Assert.Equal(16, copy.BitDepth);
            Assert.Equal(2e-5, copy.VFV);
        }

        [Fact]
        public void TextListsTheFrameCountOfEachEnergy()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var setting = new AqSetting(1e-5, 2e-5, 512, 1024, 3);
            setting.NumberOfFrames[1] = 4;
            // ToString writes an XML-like scan element with numbers in the culture's default
            // format. nof lists every NumberOfFrames entry, separated by spaces.
            Assert.Equal("    <scan HFV=\"1E-05\" VFV=\"2E-05\" resX=\"512\" resY=\"1024\" dwell=\"8E-07\" li=\"1\" nof=\"1 4 1\"  />", setting.ToString());
            Assert.Equal("HFV=10.00 [um] VFV=20.00 [um] Resolution=512x1024 Dwell=800.0 [ns] LineIntegration=1 ScanInterlacing=1 DriftCorrected=False ReferenceNumberOfFrames=1 NumberOfFrames=1 4 1 BitDepth=8 ", setting.Info());
            // With zero NumberOfFrames entries, Info throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => new AqSetting(1, 1, 1, 1, 0).Info());
        }
    }

    public class OpticalSettingsTests
    {
        [Fact]
        public void CsvRecordFollowsTheHeaderAndEndsWithTheRelativeFlag()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var absolute = new AbsoluteOpticalSettings { SourceTilt = Pair.Create(1.5, 2.0), Contrast = 40, WD = 0.005, ImageShift = new BeamShiftXYCorrection(2e-6, 0) };
            var relative = new RelativeOpticalSettings { Brightness = -3, ImageShift = null };

            // Unset fields give empty columns. WD of 0.005 m prints as 5.000000 mm and the 2e-6 m
            // image shift as 2.0000 um. The final column is 0 for absolute and 1 for relative
            // settings, and each record ends with a comma and a space.
            Assert.Equal("1.5, 2, 40, , 5.000000, , , , , , , , , 2.0000, 0.0000, 0, ", absolute.MakeCSVRecord());
            // A null ImageShift leaves both of its columns empty.
            Assert.Equal(", , , -3, , , , , , , , , , , , 1, ", relative.MakeCSVRecord());
            // Header and record split into the same number of fields, so each value lines up with
            // its column name.
            Assert.Equal(absolute.MakeCSVHeader().Split(',').Length, absolute.MakeCSVRecord().Split(',').Length);
            Assert.EndsWith("ImageShiftY[um], Relative, ", relative.MakeCSVHeader());
        }

        [Fact]
        public void InfoShowsTheWorkingDistanceInMillimetresAndTheImageShiftInMicrometres()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var absolute = new AbsoluteOpticalSettings { WD = 0.005, Stigmator = Pair.Create(0.25, -0.5), ImageShift = new BeamShiftXYCorrection(2e-6, 0) };
            var relative = new RelativeOpticalSettings { ImageShift = new BeamShiftXYCorrection(0, -1e-6) };
            // Labels are padded so the values line up. The relative form puts delta before the
            // label and pads it differently. WD is shown in millimetres and the image shift in
            // micrometres.
            Assert.Contains("    WD [mm]                 =  5.000000" + Environment.NewLine, absolute.MakeInfo());
            Assert.Contains("    Stigmator               =  0.25, -0.5" + Environment.NewLine, absolute.MakeInfo());
            Assert.Contains("    ImageShiftXY[um]        =  2.0000, 0.0000" + Environment.NewLine, absolute.MakeInfo());
            Assert.Contains("    delta ImageShiftXY[um]        =  0.0000, -1.0000" + Environment.NewLine, relative.MakeInfo());
            // A null image shift prints as an empty pair in both forms, without throwing.
            Assert.Contains("    delta ImageShiftXY[um]        =  , " + Environment.NewLine, new RelativeOpticalSettings { ImageShift = null }.MakeInfo());
            Assert.Contains("    ImageShiftXY[um]        =  , " + Environment.NewLine, new AbsoluteOpticalSettings { ImageShift = null }.MakeInfo());
        }

        [Fact]
        public void CloneIsADeepCopyOfTheSameKind()
        {
            var original = new RelativeOpticalSettings { SourceTilt = Pair.Create(1.0, 2.0), Contrast = 5, WD = 0.004, LensAlign = Pair.Create(3.0, 4.0), ImageShift = new BeamShiftXYCorrection(1e-6, 2e-6) };
            // Clone keeps the concrete type and duplicates each Pair and the image shift. A field
            // that was never set, here Stigmator, stays null.
            var clone = original.Clone();
            Assert.IsType<RelativeOpticalSettings>(clone);
            Assert.IsType<AbsoluteOpticalSettings>(new AbsoluteOpticalSettings().Clone());
            Assert.Equal(original.MakeCSVRecord(), clone.MakeCSVRecord());
            Assert.NotSame(original.SourceTilt, clone.SourceTilt);
            Assert.NotSame(original.LensAlign, clone.LensAlign);
            Assert.NotSame(original.ImageShift, clone.ImageShift);
            Assert.Null(clone.Stigmator);
        }
    }

    public class AcquisitionPositionTests
    {
        [Fact]
        public void ShortConstructorsLeaveTheAnglesUnset()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // The three-argument form sets X, Y and the scan rotation. Z, R and both tilts stay
            // null and print as empty.
            var position = new AcquisitionPosition(1e-6, 2e-6, 5.0);
            Assert.Null(position.Z);
            Assert.Null(position.R_Deg);
            Assert.Equal(5.0, position.ScanRotation_Deg);
            Assert.Null(new AcquisitionPosition().R_Deg);
            Assert.Equal("x=1.000 [um] y=2.000 [um], Z= [um], R=, AT=, BT=, ScanR=5", position.ToString());

            // This form fills R with 0 when none is given, while BT stays null and ScanR defaults
            // to 0.
            var full = new AcquisitionPosition(1e-6, 2e-6, z: 3e-6, atInDeg: 10);
            Assert.Equal(0.0, full.R_Deg);
            Assert.Equal("x=1.000 [um] y=2.000 [um], Z=3.000 [um], R=0, AT=10, BT=, ScanR=0", full.ToString());
        }

        [Fact]
        public void CloneCarriesEveryField()
        {
            // Clone copies every field, including the null R. The result is a different object
            // that still equals the original.
            var position = new AcquisitionPosition(1, 2, 3, null, 4, 5, 6);
            var clone = AcquisitionPosition.Clone(position);
            Assert.NotSame(position, clone);
            Assert.Equal(position.ToString(), clone.ToString());
            Assert.Equal(position, clone);
        }
    }

    public class PlaneAndTileInfoTests
    {
        [Fact]
        public void CopiesShareNoObjectWithTheSource()
        {
            // CopyFrom gives the copy its own EnergyInfo and TileIndex, so setting the source's
            // Depth to null and its X to 0 afterwards does not reach the copy.
            var source = new TileInfo { TilesetGuid = Guid.NewGuid(), CutIndex = 4, EnergyInfo = new EnergyInfo { EnergyIndex = 2, Depth = 1.5 }, TileIndex = Pair.Create(3, 7) };
            var copy = new TileInfo();
            copy.CopyFrom(source);
            source.EnergyInfo.Depth = null;
            source.TileIndex.X = 0;

            Assert.Equal(source.TilesetGuid, copy.TilesetGuid);
            Assert.Equal(4, copy.CutIndex);
            Assert.Equal(2, copy.EnergyInfo.EnergyIndex);
            Assert.Equal(1.5, copy.EnergyInfo.Depth);
            Assert.Equal(Pair.Create(3, 7), copy.TileIndex);

            var plane = new PlaneInfo();
            plane.CopyFrom(copy);
            Assert.NotSame(copy.EnergyInfo, plane.EnergyInfo);
            Assert.Equal(1.5, plane.EnergyInfo.Depth);
            // A fresh PlaneInfo, or a TileInfo that has only an EnergyInfo, makes CopyFrom throw
            // NullReferenceException, so the source needs those parts set before it is copied.
            Assert.Throws<NullReferenceException>(() => plane.CopyFrom(new PlaneInfo()));
            Assert.Throws<NullReferenceException>(() => copy.CopyFrom(new TileInfo { EnergyInfo = new EnergyInfo() }));
        }
    }
}
