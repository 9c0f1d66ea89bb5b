namespace DramevanPlayer
{
    /// <summary>
    /// The simulation report's images as base64 PNG data (the report embeds them as data URIs): a green
    /// tick and a red cross for graded log items, a printer icon for the print button. The site logo is
    /// not in the checkout: it is an empty (transparent) image.
    /// </summary>
    public static class Base64ImageData
    {
        public const string LogCorrect = "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAN0lEQVR42mNgGJpgGsN/MB4kmok1DafNxDiJoBp8Coj2MzaFJAcYsgayQxumkeyoIiVmRgEYAAAQ5y3ib3EszAAAAABJRU5ErkJggg==";
        public const string LogIncorrect = "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAQElEQVR42mNgGDTgBAPDfxAmWx1MAp8hBNXgU0CMBTgVEq0ZmwaSNeMyhOxYoYrtZPufKjFAlTRAlBqKk/KAAQAK+XHBxHQxfQAAAABJRU5ErkJggg==";
        public const string PrintButton = "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAL0lEQVR42mNgGHRgwYIF//Hh4WpAVFTUf3LwqAHUNAAZPHv27D8+TDAdDLwBpAIAGvxgzPM7AsYAAAAASUVORK5CYII=";
        public const string SimCentreLogo = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR42mNgAAIAAAUAAen63NgAAAAASUVORK5CYII=";
    }
}
