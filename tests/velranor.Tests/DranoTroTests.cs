using DranoTro.Model;
using Xunit;

namespace velranor.Tests
{
    public class DranoTroTests
    {
        [Fact]
        public void CreatePad_KeepsOneDefinitionPerOutline()
        {
            var pcb = new PcbData();
            var first = pcb.CreatePad("Rec~20~10~0", "top");
            var same = pcb.CreatePad("Rec~20~10~0", "top");
            var other = pcb.CreatePad("Rec~30~10~0", "top");

            Assert.Same(first, same);
            Assert.NotEqual(first.PadName, other.PadName);
            Assert.Equal(2, pcb.Paddefs.Count);
        }
    }
}
