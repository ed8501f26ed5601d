/*
 * Checks that 006_SelvaZa lists recipe 1's two rows with millisecond times, ON/OFF and
 * active/inactive, and leaves out recipe 2's row. It also checks that it reports zero steps on an
 * empty table.
 */
using Xunit;

public class RecipeListTests
{
    [Fact]
    public void ListsTheRowsOfRecipeOne()
    {
        string folder = Part.Database("006_SelvaZa",
            "insert into ControlEvent values (1, '2026-01-05 08:30:00', 4, 1, 1);" +
            "insert into ControlEvent values (1, '2026-01-05 09:00:00', 4, 0, 0);" +
            "insert into ControlEvent values (2, '2026-01-05 09:00:00', 7, 1, 1);");

        string output = Part.Run("006_SelvaZa", "", folder, null);

        Assert.Contains("do at 2026-01-05 08:30:00.000\tchannel 4\tON\tactive", output);
        Assert.Contains("do at 2026-01-05 09:00:00.000\tchannel 4\tOFF\tinactive", output);
        Assert.Contains("This recipe contains 2 steps.", output);
        Assert.Contains("This recipe contains 0 steps.", Part.Run("006_SelvaZa", "", Part.Database("006_SelvaZa", ""), null));
    }
}
