/*
 * Puts fixed starting auscultation sounds, volumes and vital-sign values into a frame's
 * single-value entry responses, first converting each through Unified. A default is skipped when
 * the frame already sets that response id, and the two bowel defaults are skipped for SM_SB1 and
 * SM_NEWB_SIM. The EntryResponse chain is created where it is null. The added responses go at the
 * front, in table order, ahead of the frame's own.
 */
using Zalrevel.ScenarioFileLib;
using static Zalrevel.ManikinCapabilitiesLib.Enumerations;
using static Zalrevel.ScenarioFileLib.Enumerations;

namespace SimMan
{
    /// <summary>
    /// The values a legacy manikin started a scenario with (the defaults of the editor's dialogs),
    /// which a strict legacy conversion sets in the first frame.
    /// </summary>
    public static class InitialLegacyValuesManager
    {
        /// <summary>
        /// Puts the initial values first in the frame's entry responses, for each response the frame
        /// does not set itself. The infant manikins have no bowel sounds.
        /// </summary>
        public static void AddToFrame(string manikin, ExecutionElementType frame)
        {
            // The manikin arrives as a name string, so it is compared with the text forms of the
            // two infant enum values.
            bool infant = manikin == ManikinNameEnum.SM_SB1.ManikinNameEnumToString() || manikin == ManikinNameEnum.SM_NEWB_SIM.ManikinNameEnumToString();
            // Column 0 is the response, column 1 its value text, and a null value means the row is
            // left out. With 14 rows and an infant manikin, both bowel rows are null, so at most
            // 12 are inserted.
            object[,] values =
            {
                { AllResponsesEnum.AuscultationAction_LeftChestResult, LungSoundEnumToString(LungSoundEnum.Normal) },
                { AllResponsesEnum.AuscultationAction_RightChestResult, LungSoundEnumToString(LungSoundEnum.Normal) },
                { AllResponsesEnum.AuscultationAction_HeartResult, HeartSoundEnumToString(HeartSoundEnum.Normal) },
                { AllResponsesEnum.AuscultationAction_LeftChestVolume, Unified.volumeToUnifiedFormat(5) },
                { AllResponsesEnum.AuscultationAction_RightChestVolume, Unified.volumeToUnifiedFormat(5) },
                { AllResponsesEnum.AuscultationAction_HeartVolume, Unified.volumeToUnifiedFormat(9) },
                { AllResponsesEnum.AuscultationAction_BowelResult, infant ? null : BowelSoundEnumToString(BowelSoundEnum.Normal) },
                { AllResponsesEnum.AuscultationAction_BowelVolume, infant ? null : Unified.volumeToUnifiedFormat(5) },
                { AllResponsesEnum.SpO2, Unified.toUnifiedString(98) },
                { AllResponsesEnum.EtCO2, Unified.toUnifiedString(34) },
                { AllResponsesEnum.Temperature, Unified.toUnifiedString(37.2) },
                { AllResponsesEnum.PTemperature, Unified.toUnifiedString(36.1) },
                { AllResponsesEnum.FiO2, Unified.toUnifiedString(21) },
                { AllResponsesEnum.EtO2, Unified.toUnifiedString(16) },
            };

            // Each level is created only when null, so responses already on the frame are kept.
            if (frame.EntryResponse == null)
                frame.EntryResponse = new ResponseGroupType();
            if (frame.EntryResponse.Responses == null)
                frame.EntryResponse.Responses = new ResponsesType();
            if (frame.EntryResponse.Responses.SingleValueResponses == null)
                frame.EntryResponse.Responses.SingleValueResponses = new SingleValueResponsesType();
            var responses = frame.EntryResponse.Responses.SingleValueResponses.SingleValueResponseCol;

            // at counts the insertions, so the defaults keep table order and all sit before the
            // frame's own responses. If the frame already had EtCO2, the other 13 defaults take
            // indexes 0 to 12 and EtCO2 follows them.
            int at = 0;
            for (int i = 0; i < values.GetLength(0); i++)
            {
                string id = Unified.toUnifiedResponseId((AllResponsesEnum)values[i, 0]);
                // The check runs against the growing collection, so a response that the frame sets
                // itself wins over the default.
                if (values[i, 1] == null || contains(responses, id))
                    continue;
                SingleValueResponseType response = new SingleValueResponseType();
                response.Id = id;
                response.NewValue = (string)values[i, 1];
                responses.Insert(at++, response);
            }
        }

        /// <summary>
        /// Linear scan with an exact, case-sensitive comparison of Id.
        /// </summary>
        private static bool contains(System.Collections.Generic.IEnumerable<SingleValueResponseType> responses, string id)
        {
            foreach (SingleValueResponseType r in responses)
            {
                if (r.Id == id)
                    return true;
            }
            return false;
        }
    }
}
