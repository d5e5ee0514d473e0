/*
 * Checks the share button on the one-player game-over panel: it saves a screenshot to the data
 * folder that Play.Start returned and prints the Android send intent. Its message follows the
 * system's UI language and the best score.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class ShareTests
{
    [Fact]
    public void ShareWritesAScreenSizedPngAndStartsASendIntent()
    {
        string folder = Play.Start("OnePlayer");
        Play.Quiet();
        PlayerPrefs.SetInt("bestScore", 4);
        Play.Shoot(("Bomb", -2));
        Assert.True(Play.Until(() => Play.Shown("PanelGameOver")));
        Play.Run("click PanelGameOver OnShareTextWithImage");
        string path = Path.Combine(folder, "Screenshot.png");
        // The screenshot is not written on the click but within the next 2 frames.
        Assert.False(File.Exists(path));
        Play.Run("frames 2");
        byte[] png = File.ReadAllBytes(path);
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png[..4]);
        // Bytes 16 to 23 of a PNG hold its width and height as big-endian numbers, here 1280 by
        // 720, the screen size.
        Assert.Equal(new byte[] { 0, 0, 5, 0, 0, 0, 2, 208 }, png[16..24]);
        Assert.EndsWith("startActivity: android.content.Intent\n" +
            "  setAction(android.content.Intent.ACTION_SEND)\n" +
            "  setType(image/*)\n" +
            "  putExtra(android.content.Intent.EXTRA_SUBJECT, The Archers 2)\n" +
            "  putExtra(android.content.Intent.EXTRA_TITLE, The Archers 2)\n" +
            "  putExtra(android.content.Intent.EXTRA_TEXT, My record in game #FruitArcher is 4 \nTry to beat it! \nhttps://fruitarcher.example/app)\n" +
            "  putExtra(android.content.Intent.EXTRA_STREAM, android.net.Uri.fromFile(java.io.File(" + path + ")))\n", Play.Output);
        Assert.Contains("analytics: Click_Button_Share\n", Play.Output);
    }

    [Theory]
    [InlineData("en-US", 0, "message = Fruit Archer - a great game.\nYou can find it in Google Play")]
    [InlineData("en-US", 3, "message = My record in game #FruitArcher is 3 ")]
    [InlineData("ru-RU", 3, "message = Fruit Archer – отличная игра!\nМой рекорд 3! ")]
    [InlineData("uk-UA", 0, "message = Fruit Archer – отличная игра!\nЕе можно найти в Google Play")]
    [InlineData("be-BY", 3, "Мой рекорд 3! ")]
    public void MessageIsRussianOnRuUkBeSystemsAndNamesTheRecordWhenThereIsOne(string culture, int best, string message)
    {
        Play.Start("OnePlayer");
        // The system culture is saved and restored in finally, so later tests are not left in
        // another language.
        var system = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo(culture);
            ScoreController.Instance.bestScoreCount = best;
            // The panel is shown directly, so share can be clicked without playing a round; a best
            // of 0 leaves the record out of the message.
            ScoreController.Instance.PanelGameOver.SetActive(true);
            Play.Run("click PanelGameOver OnShareTextWithImage");
            Assert.Contains(message, Play.Output);
        }
        finally
        {
            CultureInfo.CurrentUICulture = system;
        }
    }
}
