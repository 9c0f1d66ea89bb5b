using System;

namespace dramevanWorkerManager.MediaConfiguration
{
    /// <summary>
    /// DirectShow format-type GUIDs that the native device database reports.
    /// </summary>
    public static class FormatType
    {
        /// <summary>FORMAT_WaveFormatEx: the format block is a WAVEFORMATEX.</summary>
        public static readonly Guid WaveEx = new Guid("05589f81-c356-11ce-bf01-00aa0055595a");
    }
}
