namespace PMSLIB.Enumerations
{
    /// <summary>
    /// Question types; the values are the QuestionTypeId values of the database: 1 and 2 text, 3 numeric,
    /// 4 date, 6-8 answered by answer choice (6 single, 7 multiple/checkbox, 8 dropdown), 13 grid.
    /// </summary>
    public enum QuestionType
    {
        MultipleChoiceSingleResponse = 1,
        MultipleChoiceMultipleResponse = 2,
        DropdownSingleResponse = 8,
        DropdownMultipleResponse = 7,
        NonQuantified = 6,
        DatePart = 4,
        Slider = 3,
        Numeric = 8,
        List = 7,
        AutoPunch = 6,
        SingleSelect = 8,
        MultipleSelect = 7,
        Grid = 13
    }

    /// <summary>
    /// Question categories; the values are the category ids of the database, from 1.
    /// </summary>
    public enum QuestionCategory
    {
        Geography = 1,
        Geo = 2,
        Secondary = 3,
        InternalField = 4,
        Child = 5,
        External = 6
    }

    /// <summary>
    /// Sender type passed to the email procedures as @SenderType; None (0) skips the call.
    /// </summary>
    public enum EmailType
    {
        None = 0
    }

    /// <summary>
    /// Roles; the value is the role id of the database.
    /// </summary>
    public enum RoleType
    {
        SuperAdministrator = 1
    }

    public enum ExcludeFieldType
    {
        ForAll,
        ForGet,
        ForSave
    }
}
