namespace PMSBL.Entity
{
    /// <summary>
    /// Question types, question categories and email statuses used by the criteria and email managers.
    /// </summary>
    public static class Enumerations
    {
        public enum QuestionType
        {
            Text,
            Numeric,
            Date,
            DateTime,
            Time,
            Radio,
            CheckBox,
            List,
            MultiSelectList,
            Dropdown,
            Datalist,
            SmallText,
            LargeText
        }

        public enum QuestionCategory
        {
            Secondary,
            ZipCode
        }

        public enum EmailStatus
        {
            Failed_AdditionSMTP
        }
    }

    /// <summary>
    /// Question types of hybrid criteria questions.
    /// </summary>
    public enum QuestionTypeEnum
    {
        Textbox,
        Single_Response,
        Textbox_Numeric,
        Place_Holder,
        Multi_Response,
        Dropdown,
        Boolean,
        Scale
    }
}
