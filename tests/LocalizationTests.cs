using System.Globalization;
using Xunit;

public class LocalizationTests
{
    [Fact]
    public void SpanishSystemReadsSpanishTexts()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("es-ES");
        try
        {
            using App app = new App();
            Assert.Contains("text LoadingText: Cargando...", app.FirstScreen);
            Assert.StartsWith("Gira el teléfono 180 grados", LocalizationManager.Instance.GetLocalizedValue("calibrate_2"));
            Assert.Equal("Localized text not found", LocalizationManager.Instance.GetLocalizedValue("calibrate_12"));
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }
}
