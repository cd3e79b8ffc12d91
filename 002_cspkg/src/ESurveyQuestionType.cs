/// <summary>
/// Question kinds: None is 0 and the default, followed by SingleSelect, MultiSelect and Extend.
/// </summary>
public enum ESurveyQuestionType
{
    None,
    SingleSelect,
    MultiSelect,
    Extend,
}
