/*
 * Gives each manikin model a fixed numeric code and a display name held in a Description attribute
 * from System.ComponentModel. Code that shows a model can read that attribute text instead of the
 * member name.
 */
using System.ComponentModel;

namespace ObbeNor
{
    public enum SimPadManikinType
    {
        /// <summary>
        /// Every value is set explicitly, so the number identifies a model, not the declaration
        /// order; a new member must not reuse an existing code.
        /// </summary>
        [Description("ALS Simulator")]
        ALS_SIM = 1,
        [Description("MegaCode Kelly Basic")]
        MCK_BASIC = 2,
        [Description("Sounds Trainer")]
        SOUNDS_TRAINER = 3,
        [Description("MegaCode Kelly Adv.")]
        MCK_ADULT_MALE = 4,
        [Description("Nursing Anne")]
        MCK_ADULT_FEMALE = 5,
        [Description("MegaCode Kid")]
        MCK_CHILD = 6,
        [Description("BP Trainer")]
        BP_TRAINER = 7,
        [Description("Nursing Baby")]
        MCK_INFANT = 8,
        [Description("ECG Trainer")]
        ECG_TRAINER = 9,
        [Description("Resusci Anne Simulator")]
        RA_SIM = 20,
        [Description("SimJunior")]
        SIM_JUNIOR = 21,
        [Description("SimMom")]
        SIM_MOM = 22,
        [Description("Resusci Anne Advanced Skilltrainer")]
        ADV_SKILLTRAINER = 23,
        [Description("SimNewB")]
        SIM_NEW_B = 30,
        /// <summary>
        /// Has the same description text as SIM_NEW_B, so the text alone cannot tell these two
        /// codes apart.
        /// </summary>
        [Description("SimNewB")]
        SIM_NEW_B_ADV = 31,
        [Description("SimMan ALS")]
        SIMMAN_ALS = 32,
        [Description("Resusci Anne Plus")]
        RESUSCI_ANNE_PLUS = 40,
        [Description("Resusci Baby")]
        RESUSCI_BABY = 41,
        [Description("Resusci Anne Plus CPR-D")]
        RESUSCI_ANNE_PLUS_CPR_D = 42,
        [Description("Resusci Junior")]
        RESUSCI_JUNIOR = 43,
        [Description("Premature Anne")]
        PREMATURE_ANNE = 50,
        /// <summary>
        /// No member has code 0, so default(SimPadManikinType) has no name.
        /// </summary>
        [Description("Unknown Manikin")]
        NOT_DEFINED = 255
    }
}
