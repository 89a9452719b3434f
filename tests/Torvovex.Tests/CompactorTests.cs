/*
 * Checks the compactor information page through the shared Host. The slider and the typed loose
 * depth drive the compacted heights shown per soil. Choosing a different compactor changes the
 * plate-width options.
 */
namespace Torvovex.Tests;

public class CompactorTests
{
    [Fact]
    public void CompactorPlateAndFillingGiveTheCompactedHeights()
    {
        Host.Home();
        Assert.Contains("Anbauverdichter: Anbauverdichter AV 250", Host.Run("tap Informationen"));
        Host.Run("slide 0,3");
        Assert.Contains("Schütthöhe unverdichtet: 0,3 m", Host.Run("type Schütthöhe unverdichtet = 0,8"));
        // A value that is not a number leaves the result empty, which is why the line reads "Kies:
        // m" with a double space.
        Assert.Contains("Kies:  m", Host.Run("type Schütthöhe unverdichtet = abc"));
        // 0,3 m loose gives 0,27 m for gravel, a factor of 0,9.
        Assert.Contains("Kies: 0,27 m", Host.Run("type Schütthöhe unverdichtet = 0,3"));
        Host.Run("tap Anbauverdichter");
        Assert.Contains("Variable Plattenbreite", Host.Run("tap Anbauverdichter AV 500"));
        Host.Run("tap Variable Plattenbreite");
        Assert.Contains("Plattenbreite: 0,5 m", Host.Run("tap 0,5 m"));
        var page = Host.Run("slide 0,4");
        // With the slider at 0,4 m, the three heights 0,36, 0,32 and 0,28 correspond to factors of
        // 0,9, 0,8 and 0,7.
        Assert.Contains("Kies: 0,36 m", page);
        Assert.Contains("Schotter: 0,32 m", page);
        Assert.Contains("Lehm/Ton: 0,28 m", page);
        Host.Run("tap Anbauverdichter");
        page = Host.Run("tap Anbauverdichter AV 800");
        Assert.DoesNotContain("Variable Plattenbreite", page);
        Assert.Contains("Plattenbreite: 0,8 m", page);
    }
}
