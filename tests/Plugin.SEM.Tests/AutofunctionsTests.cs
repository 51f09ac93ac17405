/*
 * Checks the two autofunction catalogues in AutofunctionsHelper, the equality of AutoFunctionInfo
 * and its DataContract round trip. Equality compares the class name and the display name but
 * ignores Order, and the distinct counts and the round trip both rest on that rule.
 */
using System.Collections.Generic;
using System.Linq;
using Plugin.SEM.Interfaces;
using Xunit;

namespace Plugin.SEM.Tests
{
    public class AutofunctionsTests
    {
        [Fact]
        public void CataloguesHoldDistinctStepsInOrder()
        {
            Assert.Equal(Enumerable.Range(1, 13), AutofunctionsHelper.availableSbfiAFs.Select(info => info.Order));
            // The Maps catalogue skips order 9, so it holds ten entries whose orders run from 1 to
            // 11.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 10, 11 }, AutofunctionsHelper.availableMapsAFs.Select(info => info.Order));
            Assert.Equal(13, AutofunctionsHelper.availableSbfiAFs.Distinct().Count());
            Assert.Equal(10, AutofunctionsHelper.availableMapsAFs.Distinct().Count());
        }

        [Fact]
        public void EqualityCountsClassAndDisplayNameButNotOrder()
        {
            var focus = new AutoFunctionInfo("AutoFocus_VolumeScope", "Focus", 99);
            Assert.Equal(AutofunctionsHelper.focusInfo, focus);
            Assert.Equal(AutofunctionsHelper.focusInfo.GetHashCode(), focus.GetHashCode());
            Assert.NotEqual(AutofunctionsHelper.focusInfo, AutofunctionsHelper.focusAfterLensAlignmentInfo);
            Assert.NotEqual(AutofunctionsHelper.sourceTiltInfo, AutofunctionsHelper.sourceTiltMapsInfo);
            Assert.False(focus.Equals(null));
            // Two entries with null names compare equal without throwing, even when their orders
            // differ.
            Assert.Equal(new AutoFunctionInfo(null, null, 0), new AutoFunctionInfo(null, null, 1));
        }

        [Fact]
        public void AListIsSavedAndLoadedBack()
        {
            var list = new List<AutoFunctionInfo>(AutofunctionsHelper.availableMapsAFs) { AutofunctionsHelper.stigmatorInfo };

            var loaded = DataContractXml.Read<List<AutoFunctionInfo>>(DataContractXml.Write(list));

            Assert.Equal(list, loaded);
            Assert.Equal(list.Select(info => info.Order), loaded.Select(info => info.Order));
            // Index 10 holds stigmatorInfo, and loaded[6] is expected to be that same instance.
            // The serializer must therefore keep object references instead of writing two copies.
            Assert.Same(loaded[6], loaded[10]);
        }
    }
}
