namespace PMSBL.Entity
{
    /// <summary>
    /// Question types, question categories and email statuses used by the criteria and email managers.
    /// </summary>
    public static class Enumerations
    {
        // The QuestionTypeId values of the database, as the criteria code compares them by number:
        // 1-4 answer by text (3 numeric, 4 date), 6-8 by answer choice id.
        public enum QuestionType
        {
            Text = 1,
            Numeric = 3,
            Date = 4,
            DateTime = 2,
            Time = 4,
            Radio = 6,
            CheckBox = 7,
            List = 7,
            MultiSelectList = 8,
            Dropdown = 8,
            Datalist = 5,
            SmallText = 1,
            LargeText = 2
        }

        // Category ids as PMSLIB.Enumerations.QuestionCategory numbers them (Geography = 1, Secondary = 3).
        public enum QuestionCategory
        {
            Secondary = 3,
            ZipCode = 1
        }

        public enum EmailStatus
        {
            Failed_AdditionSMTP
        }
    }

    /// <summary>
    /// Question types of hybrid criteria questions, as the database's QuestionTypeId: 1-4 are answered
    /// by text, 6-8 by answer choice; Textbox (0) is no type.
    /// </summary>
    public enum QuestionTypeEnum
    {
        Textbox = 0,
        Single_Response = 1,
        Textbox_Numeric = 2,
        Place_Holder = 3,
        Multi_Response = 4,
        Dropdown = 8,
        Boolean = 7,
        Scale = 6
    }
}
