/*
 * Holds scan acquisition parameters: field of view (HFV/VFV), pixel resolution, dwell time, line
 * integration, frames per energy and bit depth. The constructors set defaults through
 * SetCommonProperties, which sizes NumberOfFrames to one entry per energy, each set to 1.
 * FillMissingParametersSmartly treats any zero or negative HFV, VFV or resolution value as
 * unknown. It derives unknown values by keeping HFV/VFV equal to ResX/ResY, and seeds 1e-6 or 1000
 * when too little is known. CreateAndFillMissing constructs an instance and runs that fill in one
 * step.
 */
using System.Linq;
using System.Windows;

namespace Plugin.SEM.Interfaces.DataStructures
{
    public class AqSetting
    {
        public double HFV { get; set; }
        public double VFV { get; set; }
        public Pair<int> Resolution { get; set; }
        public Rect? ReducedArea { get; set; }
        public int LineIntegration{ get; set; }
        public int ScanInterlacing{ get; set; }
        public bool DriftCorrected{ get; set; }
        /// <summary>
        /// Holds one frame count per energy. Its length comes from the constructor's
        /// numberOfEnergies.
        /// </summary>
        public int[] NumberOfFrames{ get; set; }
        public int ReferenceNumberOfFrames{ get; set; }
        public bool UseNumberOfFrames { get; set; }
        public double DwellTime{ get; set; }
        public int BitDepth{ get; set; }

        public AqSetting()
        {
            HFV = 20e-6;
            VFV = 20e-6;
            Resolution = Pair.Create(1024, 1024);
            SetCommonProperties();
        }

        public AqSetting(double aHFV, double aVFV, int aresX, int aresY, int numberOfEnergies)
        {
            HFV = aHFV;
            VFV = aVFV;
            Resolution = Pair.Create(aresX, aresY);
            SetCommonProperties(numberOfEnergies);
        }

        private void SetCommonProperties(int numberOfEnergies = 1)
        {
            LineIntegration = 1;
            ScanInterlacing = 1;
            DriftCorrected = false;
            ReferenceNumberOfFrames = 1;

            // Zero energies gives an empty array, and a negative count throws OverflowException.
            NumberOfFrames = new int[numberOfEnergies];
            for (int i = 0; i < numberOfEnergies; i++)
            {
                NumberOfFrames[i] = 1;
            }

            UseNumberOfFrames = true;
            DwellTime = 800e-9;
            BitDepth = 8;
            ReducedArea = null;
        }

        /// <summary>
        /// NumberOfFrames is copied into a new array and Resolution through Pair.From, so the copy
        /// shares neither with the source.
        /// </summary>
        public AqSetting MakeCopy()
        {
            // ReducedArea is a nullable Rect struct, so assigning it copies the value.
            return new AqSetting
            {
                HFV = HFV,
                VFV = VFV,
                Resolution = Pair.From(Resolution),
                LineIntegration = LineIntegration,
                ScanInterlacing = ScanInterlacing,
                DriftCorrected = DriftCorrected,
                ReferenceNumberOfFrames = ReferenceNumberOfFrames,
                NumberOfFrames = NumberOfFrames?.ToArray(),
                DwellTime = DwellTime,
                BitDepth = BitDepth,
                ReducedArea = ReducedArea,
                UseNumberOfFrames = UseNumberOfFrames,
            };
        }

        public static AqSetting CreateAndFillMissing(double hfv, double vfv, int aresX, int aresY, int numberOfEnergies)
        {
            var result = new AqSetting(hfv, vfv, aresX, aresY, numberOfEnergies);
            result.FillMissingParametersSmartly();
            return result;
        }

        public override string ToString()
        {
            // NumberOfFrames is written space-separated inside the nof attribute.
            return $"    <scan HFV=\"{HFV}\" VFV=\"{VFV}\" resX=\"{Resolution.X}\" resY=\"{Resolution.Y}\" dwell=\"{DwellTime}\" li=\"{LineIntegration}\" nof=\"{string.Join(" ", NumberOfFrames)}\"  />";
        }

        public string Info()
        {
            var txt = string.Empty;
            string sep = " ";
            txt += $"HFV={HFV * 1e6:0.00} [um]" + sep +
                $"VFV={VFV * 1e6:0.00} [um]" + sep +
                $"Resolution={Resolution.X}x{Resolution.Y}" + sep +
                $"Dwell={DwellTime * 1e9:0.0} [ns]" + sep +
                $"LineIntegration={LineIntegration}" + sep +
                $"ScanInterlacing={ScanInterlacing}" + sep +
                $"DriftCorrected={DriftCorrected}" + sep +
                $"ReferenceNumberOfFrames={ReferenceNumberOfFrames}" + sep +
                $"NumberOfFrames={NumberOfFrames.Select(x => x.ToString()).Aggregate((x, y) => x + " " + y)}" + sep +
                $"BitDepth={BitDepth}" + sep;

            return txt;

        }

        private bool SomethingIsMissing()
        {
            // Reports true while any of the four geometry values is still zero or negative.
            return (Resolution.X <= 0 || Resolution.Y <= 0 || HFV <= 0 || VFV <= 0);
        }

        private void TryCalculateWhatYouCan()
        {
            // Each branch derives one value from the other three only when those three are known.
            // The conditions keep it from overwriting anything already set.
            if (HFV <= 0 && Resolution > 0 && VFV > 0)
            {
                // This keeps the pixel aspect equal to the field aspect. For example, 2048x1024
                // pixels with VFV 10e-6 gives HFV = 2048*10e-6/1024 = 20e-6.
                HFV = Resolution.X * VFV / Resolution.Y;
            }
            if (VFV <= 0 && Resolution > 0 && HFV > 0)
            {
                VFV = Resolution.Y * HFV / Resolution.X;
            }
            if (Resolution.X <= 0 && Resolution.Y > 0 && VFV > 0 && HFV > 0)
            {
                // Adding 0.5 before truncating rounds positive values to the nearest integer. For
                // example, ResY 1000, HFV 30e-6 and VFV 20e-6 give ResX 1500.
                Resolution.X = (int)(Resolution.Y * HFV / VFV + 0.5);
            }
            if (Resolution.Y <= 0 && Resolution.X > 0 && VFV > 0 && HFV > 0)
            {
                Resolution.Y = (int)(Resolution.X * VFV / HFV + 0.5);
            }
        }

        public void FillMissingParametersSmartly()
        {
            // When nothing is known, it uses a 1000x1000 scan over 1e-6 by 1e-6 and skips
            // derivation.
            if (Resolution.X <= 0 && Resolution.Y <= 0 && HFV <= 0 && VFV <= 0)
            {
                Resolution.X = 1000;
                Resolution.Y = 1000;
                HFV = 1e-6;
                VFV = 1e-6;
                return;
            }

            TryCalculateWhatYouCan();

            // When both fields of view are unknown, HFV is seeded and VFV is derived. For example,
            // 2000x1000 pixels gives VFV = 1000*1e-6/2000 = 0.5e-6.
            if (SomethingIsMissing() && HFV <= 0 && VFV <= 0)
            {
                HFV = 1e-6;
                TryCalculateWhatYouCan();
            }


            // When both resolutions are unknown, ResX is seeded with 1000 and ResY is derived from
            // the field aspect.
            if (SomethingIsMissing() && Resolution.X <= 0 && Resolution.Y <= 0)
            {
                Resolution.X = 1000;
                TryCalculateWhatYouCan();
            }

            // These steps run in order. Each one fills a single remaining gap by copying its
            // partner, which assumes square pixels or a square field, and then retries derivation.
            if (SomethingIsMissing() && Resolution.Y <= 0)
            {
                Resolution.Y = Resolution.X;
                TryCalculateWhatYouCan();
            }

            if (SomethingIsMissing() && Resolution.X <= 0)
            {
                Resolution.X = Resolution.Y;
                TryCalculateWhatYouCan();
            }

            if (SomethingIsMissing() && HFV <= 0)
            {
                HFV = VFV;
                TryCalculateWhatYouCan();
            }

            if (SomethingIsMissing() && VFV <= 0)
            {
                VFV = HFV;
                TryCalculateWhatYouCan();
            }
        }
    }
}
