/*
 * Base class for the absolute and relative sets of microscope optical settings. It holds nullable
 * optics values and an ImageShift offset. MakeCSVHeader and MakeCSVRecord produce matching
 * comma-separated columns, each followed by ", ". The header has 16 columns and the base record
 * fills 15, so each subclass appends the final Relative value. Subclasses implement MakeInfo and
 * Clone, and Clone works by creating the subclass's own type and calling CopyProperties.
 */
namespace Plugin.SEM.Interfaces.DataStructures
{
    /// <summary>
    /// Collects all of the optical settings that characterize absolute state of a microscope.
    /// </summary>
    public abstract class OpticalSettings
    {
        public OpticalSettings()
        {
            SourceTilt = null;
            Contrast = null;
            Brightness = null;
            WD = null;
            LensAlign = null;
            StigmatorCenteringX = null;
            StigmatorCenteringY = null;
            Stigmator = null;
            // Every value starts null except ImageShift, which starts as a zero correction. A new
            // instance therefore prints empty fields, except an image shift of 0.0000.
            ImageShift = new BeamShiftXYCorrection(0, 0);
        }
        public Pair<double> SourceTilt { get; set; }
        public double? Contrast { get; set; }
        public double? Brightness { get; set; }
        /// <summary>
        /// WD is held in metres and scaled by 1000 for the mm columns.
        /// </summary>
        public double? WD { get; set; }

        public Pair<double> LensAlign { get; set; }
        public Pair<double> StigmatorCenteringX { get; set; }
        public Pair<double> StigmatorCenteringY { get; set; }

        public Pair<double> Stigmator { get; set;}
        public BeamShiftXYCorrection ImageShift { get; set; }


        public abstract string MakeInfo();
        /// <summary>
        /// The column order here must stay aligned with MakeCSVRecord and the subclasses' appended
        /// Relative value.
        /// </summary>
        public string MakeCSVHeader()
        {
            var export = string.Empty;
            export += ""+
                $"SourceTiltX, " +
                $"SourceTiltY, " +
                $"Contrast (%), " +
                $"Brightness(%), " +
                $"WD [mm], " +
                $"LensAlignX, " +
                $"LensAlignY, " +
                $"StigmatorCenteringXX, " +
                $"StigmatorCenteringXY, " +
                $"StigmatorCenteringYX, " +
                $"StigmatorCenteringYY, " +
                $"StigmatorX, " +
                $"StigmatorY, " +
                $"ImageShiftX[um], " +
                $"ImageShiftY[um], " +
                $"Relative, ";
            return export;
        }

        public virtual string MakeCSVRecord()
        {
            var export = string.Empty;
            export += "" +
                      $"{SourceTilt?.X}, " +
                      $"{SourceTilt?.Y}, " +
                      $"{Contrast}, " +
                      $"{Brightness}, " +
                      $"{WD * 1000:F6}, " +
                      $"{LensAlign?.X}, " +
                      $"{LensAlign?.Y}, " +
                      $"{StigmatorCenteringX?.X}, " +
                      $"{StigmatorCenteringX?.Y}, " +
                      $"{StigmatorCenteringY?.X}, " +
                      $"{StigmatorCenteringY?.Y}, " +
                      $"{Stigmator?.X}, " +
                      $"{Stigmator?.Y}, " +
                      $"{ImageShift?.DeltaX * 1e6:F4}, " +
                      $"{ImageShift?.DeltaY * 1e6:F4}, ";
            return export;
        }

        /// <summary>
        /// Copies the properties of the current instance to another instance.
        /// </summary>
        protected void CopyProperties(OpticalSettings set)
        {
            // Each Pair and the ImageShift go through their own Clone, while nullable doubles are
            // assigned directly. A null source member stays null on the target.
            set.SourceTilt = SourceTilt?.Clone();
            set.Contrast = Contrast;
            set.Brightness = Brightness;
            set.WD = WD;
            set.LensAlign = LensAlign?.Clone();
            set.StigmatorCenteringX = StigmatorCenteringX?.Clone();
            set.StigmatorCenteringY = StigmatorCenteringY?.Clone();
            set.Stigmator = Stigmator?.Clone();
            set.ImageShift = ImageShift?.Clone();
        }

        public abstract OpticalSettings Clone();
    }

}
