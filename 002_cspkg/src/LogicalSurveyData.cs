/*
 * Keeps survey questions grouped by trigger level in a dictionary of lists, plus a separate flat
 * list of survey info records. The list for a level is created on its first question and returned
 * by reference, and Clear empties both collections.
 */
using System.Collections.Generic;

/// <summary>
/// Logical data holder for Survey.
/// Connects Logical Data Systems with Survey.
/// </summary>
public class LogicalSurveyData
{
    // data
    private List<LogicalSurveyInfo> surveyInfoList;

    private Dictionary<int, List<SurveyQuestion>> surveys;

    public LogicalSurveyData()
    {
        surveys = new Dictionary<int, List<SurveyQuestion>>();
        surveyInfoList = new List<LogicalSurveyInfo>();
    }

    public void AddSurverQuestion(int triggerLevel, int id, int type, string question, List<string> choices) {
        // Questions with a trigger level of zero or less, or with empty text, are dropped without
        // notice.
        if(triggerLevel <= 0 || string.IsNullOrEmpty(question))
        {
            return;
        }
        
        if(!surveys.ContainsKey(triggerLevel))
        {
            surveys.Add(triggerLevel, new List<SurveyQuestion>());
        }
        
        List<SurveyQuestion> questionsList = surveys[triggerLevel];
        questionsList.Add(new SurveyQuestion(id, type, question, choices));
    }
    
    public List<SurveyQuestion> GetSurveyQuestionListByLevel(int level) {
        if(surveys.ContainsKey(level)) {
            return surveys[level];
        }
        // Null, not an empty list, means no question was ever added for this level.
        return null;
    }
    
    public void AddSurveyInfo(int id, int level, int reward) {
        surveyInfoList.Add(new LogicalSurveyInfo(id, level, reward));
    }
    
    public List<LogicalSurveyInfo> GetSurveyInfoList() {
        return surveyInfoList;
    }
    
    public void Clear()
    {
        surveyInfoList.Clear();
        surveys.Clear();
    }
}
