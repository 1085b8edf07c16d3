/*
 * Checks picture output and the start banner through the Host harness. The G key must write
 * exactly one new PNG at four times the screen size. The screenshot helper must match the main
 * camera in size and content. A banner list written to a temporary folder must either show its
 * image with a working link or keep the banner hidden. PNG sizes are read from the file header
 * without decoding the image. BootWithBanners has to run before any banner assertion because it
 * points the boot at the list and then waits for the banner.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class DrawingTests : Host
{
    /// <summary>
    /// Reads width and height as big-endian 32-bit integers at offsets 16 and 20. The PNG standard
    /// puts them there, after the 8-byte signature and the 8-byte IHDR chunk header. For example,
    /// bytes 00 00 01 40 at offset 16 give a width of 320.
    /// </summary>
    private static (int, int) PngSize(byte[] png)
    {
        // Fails first on any file that does not start with the PNG signature, so a wrong format is
        // reported as such and not as a wrong size.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
        int Read(int at) => png[at] << 24 | png[at + 1] << 16 | png[at + 2] << 8 | png[at + 3];
        return (Read(16), Read(20));
    }

    [Fact]
    public void GKeyWritesAPngFourTimesTheScreenSize()
    {
        EnterRound();
        // Listing the files that already match lets the test isolate the one file the key press
        // adds; Single fails if none or more than one appear.
        string[] before = Directory.GetFiles(".", "Test*.png");
        Run("key G");
        string file = Directory.GetFiles(".", "Test*.png").Except(before).Single();
        Assert.Equal((Screen.width * 4, Screen.height * 4), PngSize(File.ReadAllBytes(file)));
        File.Delete(file);
    }

    [Fact]
    public void ScreenshotsCarryTheCameraPicture()
    {
        EnterRound();
        string file = Path.Combine(Path.GetTempPath(), "ragdoll-shot.png");
        ScreenShoot.SaveScreenshotToFile(file);
        Assert.Equal((Camera.main.pixelWidth, Camera.main.pixelHeight), PngSize(File.ReadAllBytes(file)));

        // Only the background colour changes here, so a red pixel at (3,3) shows the shot is taken
        // from the camera's picture.
        Camera.main.backgroundColor = Color.red;
        Texture2D shot = ScreenShoot.TakeScreenShot();
        Assert.Equal(Color.red, shot.GetPixel(3, 3));
    }

    private void BootWithBanners(string imageFile, byte[] image)
    {
        string folder = Path.Combine(Path.GetTempPath(), "ragdoll-banners");
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(Path.Combine(folder, imageFile), image);
        // The list holds the image's file URI, then the site URL, then a --- line, and both banner
        // tests depend on that order.
        File.WriteAllText(Path.Combine(folder, "banners.txt"), new Uri(Path.Combine(folder, imageFile)) + "\nhttp://127.0.0.1:8765/site\n---");
        Environment.SetEnvironmentVariable("BANNERS_URL", new Uri(Path.Combine(folder, "banners.txt")).ToString());
        try
        {
            Boot();
        }
        finally
        {
            // Cleared in finally so later boots run without the banner list, even when Boot
            // throws.
            Environment.SetEnvironmentVariable("BANNERS_URL", null);
        }
        // Polls up to 100 times, each time sleeping 20 ms of real time and advancing the game 0.02
        // s, so about two seconds in all. The loop ends quietly if no Banner appears, and the
        // hidden-banner test relies on that.
        for (int i = 0; i < 100 && !Engine.Objects().Any(g => g.name == "Banner"); i++)
        {
            Thread.Sleep(20);
            Run("wait 0.02");
        }
    }

    [Fact]
    public void StartBannerShowsAnImageFromTheListAndOpensItsSite()
    {
        BootWithBanners("banner.png", new Texture2D(32, 8).EncodeToPNG());
        Assert.Equal("http://127.0.0.1:8765/site", Find<StartBanner>("StartBanner").siteURL);
        Assert.Equal(32, Find<UnityEngine.UI.RawImage>("BannerImage").texture.width);
        Run("click BannerButton");
        // Opening the link is only visible as a line written to the captured console.
        Assert.Contains("OpenURL: http://127.0.0.1:8765/site", console.ToString());
        Run("click Close");
        Assert.DoesNotContain(Engine.Objects(), g => g.name == "Banner");
    }

    [Fact]
    public void StartBannerStaysHiddenWhenTheImageIsNoImage()
    {
        // Three bytes under a .txt name cannot load as an image, but the site URL is still read
        // from the list.
        BootWithBanners("banner.txt", new byte[] { 1, 2, 3 });
        Assert.Equal("http://127.0.0.1:8765/site", Find<StartBanner>("StartBanner").siteURL);
        Assert.DoesNotContain(Engine.Objects(), g => g.name == "Banner");
    }
}
