/*
 * Checks that ProcessingOptions survives a DataContract XML round trip, and that XML without the
 * newer members loads with their defaults. DataContractXml writes and reads through a UTF-8 memory
 * stream, so each test handles the XML as text and can edit it before reading it back.
 */
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Plugin.SEM.Datastructures;
using Plugin.SEM.Datastructures.Enums;
using Xunit;

namespace Plugin.SEM.Tests
{
    internal static class DataContractXml
    {
        public static string Write<T>(T value)
        {
            using (var stream = new MemoryStream())
            {
                new DataContractSerializer(typeof(T)).WriteObject(stream, value);
                // Read turns the text back into bytes with the same UTF-8 encoding, so Write and
                // Read are symmetric.
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T Read<T>(string xml)
        {
            using (var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml)))
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(stream);
            }
        }
    }

    public class ProcessingOptionsTests
    {
        [Fact]
        public void SavedOptionsLoadBackExceptTheUnsavedMembers()
        {
            var options = new ProcessingOptions { KeepIntermediateFolders = false, TolerateMissingSlices = false, CanvasBorderSizePercent = 0.2, VsVersion = VsVersion.v14 };
            options.Registration.Algorithm = RegistrationAlgorithms.SIFT;
            options.Registration.On = false;
            options.HybridLdm.On = false;
            options.Denoising.MedianRadius = 3;
            options.LiveTracker.LiveTrackerMaxResultWidth = 4096;

            // The options pass through XML text and a fresh deserialization, so every assert below
            // reflects only what the XML carried.
            var loaded = DataContractXml.Read<ProcessingOptions>(DataContractXml.Write(options));

            Assert.False(loaded.KeepIntermediateFolders);
            Assert.False(loaded.TolerateMissingSlices);
            Assert.Equal(0.2, loaded.CanvasBorderSizePercent);
            Assert.Equal(RegistrationAlgorithms.SIFT, loaded.Registration.Algorithm);
            Assert.False(loaded.Registration.On);
            Assert.False(loaded.HybridLdm.On);
            Assert.Equal(3, loaded.Denoising.MedianRadius);
            Assert.Equal(4096, loaded.LiveTracker.LiveTrackerMaxResultWidth);
            // VsVersion and LiveTracker.Use are not restored from the XML: VsVersion set to v14
            // loads as v13, and Use loads as false.
            Assert.Equal(VsVersion.v13, loaded.VsVersion);
            Assert.False(loaded.LiveTracker.Use);
        }

        [Fact]
        public void AFileWithoutTheNewerMembersLoadsTheirDefaults()
        {
            var xml = XDocument.Parse(DataContractXml.Write(new ProcessingOptions()));
            var newer = new[] { "TolerateMissingSlices", "LiveTracker", "CanvasBorderSizePercent", "Denoising", "PreferLessExposedPixels" };
            // Removes the newer members, along with the On flags directly under Registration and
            // HybridLdm. On elements under other parents stay in place.
            xml.Descendants().Where(e => newer.Contains(e.Name.LocalName)
                || (e.Name.LocalName == "On" && (e.Parent.Name.LocalName == "Registration" || e.Parent.Name.LocalName == "HybridLdm"))).Remove();

            var loaded = DataContractXml.Read<ProcessingOptions>(xml.ToString());

            // Each removed member loads with its default and not false or zero.
            // TolerateMissingSlices is true, CanvasBorderSizePercent 0.05, the LiveTracker width
            // 8192 and the Gaussian deviation 1.2, so files written before these members existed
            // still load usable options.
            Assert.True(loaded.TolerateMissingSlices);
            Assert.Equal(0.05, loaded.CanvasBorderSizePercent);
            Assert.Equal(8192, loaded.LiveTracker.LiveTrackerMaxResultWidth);
            Assert.True(loaded.LiveTracker.Use);
            Assert.Equal(1.2, loaded.Denoising.GaussianBlurStDev);
            Assert.True(loaded.Registration.On);
            Assert.True(loaded.Stitching.PreferLessExposedPixels);
            Assert.True(loaded.HybridLdm.On);
        }
    }
}
