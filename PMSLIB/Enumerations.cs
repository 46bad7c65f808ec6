namespace PMSLIB.Enumerations
{
    /// <summary>
    /// Question types; the values are the QuestionTypeId values of the database, from 1.
    /// </summary>
    public enum QuestionType
    {
        MultipleChoiceSingleResponse = 1,
        MultipleChoiceMultipleResponse = 2,
        DropdownSingleResponse = 3,
        DropdownMultipleResponse = 4,
        NonQuantified = 5,
        DatePart = 6,
        Slider = 7,
        Numeric = 8,
        List = 9,
        AutoPunch = 10,
        SingleSelect = 11,
        MultipleSelect = 12,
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
