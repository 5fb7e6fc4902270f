/*
 * Checks that DesignerUtil reports neither design time nor run time when called from the test
 * host.
 */
using CheckListDataSetUtil;
using Xunit;

namespace CheckList.Tests
{
    public class DesignerUtilTests
    {
        [Fact]
        public void NeitherDesignTimeNorRunTimeOnDotNet10()
        {
            Assert.False(DesignerUtil.IsDesignTime());
            Assert.False(DesignerUtil.IsRunTime());
        }
    }
}
