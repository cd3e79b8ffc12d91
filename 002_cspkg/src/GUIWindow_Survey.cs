/*
 * Runs a survey as a step-by-step window driven by the state field. Show loads the current survey
 * and its question list, clears stored answers, then calls OnConfirmButtonClick, so the window
 * either opens on question 0 or, when there is no survey, closes at once. Each confirm click
 * stores the current answer in surveyAnswers, keyed by question id, and moves on. On the last
 * question it submits all answers, closes the window and shows a finish message. The close button
 * first switches to a ConfirmExit prompt and closes only on a second click, while the confirm
 * button returns from the prompt to the question.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;


/// <summary>
/// Question page of survey.
/// </summary>
public class GUIWindow_Survey : GUIWindow
{
	public UIButton ConfirmButton = null;
	public UISprite ButtonLabel = null;
	public UILabel Question = null;
	public UIGrid ChoiceGrid = null;
    public GameObject ExtendAnswerPanel = null;
    public UILabel ExtendAnswerLabel = null;
	public GameObject ChoiceItemPrefab = null;

	/// <summary>
	/// Questions of the active survey in display order; null when there is no survey, which sends
	/// Show into the NoSurvey state.
	/// </summary>
	private List<SurveyQuestion> surveyQuestion = null;
	/// <summary>
	/// ChoiceItems shown for the current question in grid order; an item's index gives its answer
	/// letter, 0 as A and 1 as B.
	/// </summary>
	private List<ChoiceItem> choices = new List<ChoiceItem>( 4 );
	private LogicalSurveyInfo curSurveyInfo = null;
	/// <summary>
	/// Answers keyed by question id; storing an answer for the same id again overwrites the earlier
	/// one.
	/// </summary>
	private Dictionary<int, string> surveyAnswers = new Dictionary<int, string>( 10 );
	private int curQueIndex = 0;
	private int curQueType = 0;
	private int curQueID = 0;
	private int totalQuestionCount = 0;
	/// <summary>
	/// Read by OnConfirmButtonClick: Welcome, Filling, PendingFinished on the last question,
	/// ConfirmExit after a first close click, or NoSurvey.
	/// </summary>
	private ESurveyFillingState state = ESurveyFillingState.Welcome;
	/// <summary>
	/// Saved in Awake; OnCloseButtonClick moves the label down by 140 and ShowSurveyQuestion
	/// restores it from here.
	/// </summary>
	private Vector3 QuestionLabelOriPosition = Vector3.zero;
	


	#region Mono
	protected override void Awake()
	{
		base.Awake();

		if( Question != null )
		{
			QuestionLabelOriPosition = Question.transform.localPosition;
		}
	}

	protected override void RegisterDelegates()
	{
		base.RegisterDelegates();

		// Register  the button event delegate.
		if(ConfirmButton != null)
		{
			EventDelegate.Add(ConfirmButton.onClick, OnConfirmButtonClick);
		}
	}

	protected override void UnRegisterDelegates()
	{
		base.UnRegisterDelegates();

		// Unregister the button event delegate.
		if(ConfirmButton != null)
		{
			EventDelegate.Remove(ConfirmButton.onClick, OnConfirmButtonClick);
		}
	}
	#endregion Mono



	#region GUIWindow
	public override void Show(GameObject target,
											EGUIWindowPriority priority = EGUIWindowPriority.Normal,
											EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive)
	{
		base.Show(target, priority, mode);

		// Welcome makes the OnConfirmButtonClick call at the end of Show go straight to question
		// 0.
		state = ESurveyFillingState.Welcome;

		// Get active survey info
		int surveyID = DataManager.Instance.GetCurSurveyID();
		curSurveyInfo = LogicalData.GetSurveyInfoByID( surveyID );
		UpdateSubTitle( true );

		surveyQuestion = null;
		if( curSurveyInfo != null )
		{
			if( labelTitle != null )
				labelTitle.text = L10NUtil.GetSurveyPanelTitle( curSurveyInfo.rewardNum );

			// Get questions of the suvery.
			surveyQuestion = LogicalData.GetSurveyQuestionListByLevel( curSurveyInfo.level );
			totalQuestionCount = surveyQuestion != null ? surveyQuestion.Count : 0;
		}

		surveyAnswers.Clear();
		if( ExtendAnswerPanel != null )
		{
			ExtendAnswerPanel.gameObject.SetActive( false );
		}

		// With no survey info or no question list the state becomes NoSurvey, so the
		// OnConfirmButtonClick call below closes the window immediately.
		if( surveyQuestion == null )
		{
			state = ESurveyFillingState.NoSurvey;

			if( Question != null )
				Question.text = "No survey!";

			if( ButtonLabel != null )
			{
				ButtonLabel.spriteNameHeight = "text_green_lingquyuanbao";
			}
		}
		else
		{
			curQueIndex = 0;

			if( Question != null )
				Question.text = L10NUtil.GetText( "TID_SURVEY_WELCOME_TIP" );

			// Hides choice items left over from an earlier opening before question 0 rebuilds
			// them.
			if( ChoiceGrid != null )
				NGUITools.SetActiveChildren( ChoiceGrid.gameObject, false );
		}

		// Hide or show relative UI
		OnConfirmButtonClick();
	}


	private void ShowSurveyQuestion( int index )
	{
		// Out-of-range indices leave the window unchanged; with an empty list the welcome text
		// stays and the state remains Welcome.
		if( surveyQuestion == null ||
			index < 0 ||
			index >= surveyQuestion.Count )
		{
			return;
		}

		SurveyQuestion queObj = surveyQuestion[ index ];

		// Record current id and its type
		curQueType = queObj.type;
		curQueID = queObj.id;
		UpdateSubTitle( true );


		// The last question switches to PendingFinished so the next confirm submits; every earlier
		// one uses Filling. With 3 questions, index 2 is the last.
		if( curQueIndex >= ( surveyQuestion.Count - 1 ) )
		{
			state = ESurveyFillingState.PendingFinished;

			if( ButtonLabel != null )
			{
				ButtonLabel.spriteNameHeight = "text_green_lingquyuanbao";
			}
		}
		else
		{
			state = ESurveyFillingState.Filling;

			if( ButtonLabel != null )
			{
				ButtonLabel.spriteNameHeight = "text_green_xiayiti";
			}
		}

		// Show question text
		if( Question != null )
		{
			Question.text = queObj.question;
			// Restores the label position that OnCloseButtonClick moved.
			Question.transform.localPosition = QuestionLabelOriPosition;
		}

		// Free-text questions show the text panel and no choices; every other type hides the panel
		// and builds choice items.
		if( curQueType == (int)ESurveyQuestionType.Extend )
		{
			if( ExtendAnswerPanel != null )
			{
				ExtendAnswerPanel.gameObject.SetActive( true );
			}

			// Hide choices
			if( ChoiceGrid != null )
				NGUITools.SetActiveChildren( ChoiceGrid.gameObject, false );
		}
		else
		{
			// Hide extend answer panel
			if( ExtendAnswerPanel != null )
			{
				ExtendAnswerPanel.gameObject.SetActive( false );
			}

			// Show choices
			if( ChoiceGrid != null && queObj.choices.Count > 0)
			{
				ChoiceGrid.gameObject.SetActive( true );

				// Add child if no child.
				while( ChoiceGrid.transform.childCount < queObj.choices.Count )
				{
					NGUITools.AddChild( ChoiceGrid.gameObject, ChoiceItemPrefab );
				}

				// Make all child hidden
				NGUITools.SetActiveChildren( ChoiceGrid.gameObject, false );
				
				// Init all valid child ( child count = question count )
				choices.Clear();
				// Every shown item starts unselected, so returning from ConfirmExit also clears
				// the selection on the current question.
				for( int i = 0; i < queObj.choices.Count; i++ )
				{
					// Show it.
					GameObject choiceObj = ChoiceGrid.transform.GetChild( i ).gameObject;
					choiceObj.SetActive( true );

					// Set attribute and callback.
					ChoiceItem choice = choiceObj.GetComponent<ChoiceItem>();
					choice.SetText( queObj.choices[ i ] );
					choice.SetSelected( false );
					choice.SetSelectStateChangedCallback( OnItemSelectedStateChanged );
					choices.Add( choice );
				}

				// Reposition
				int choiceRowCount = ( queObj.choices.Count - 1 ) / ChoiceGrid.maxPerLine + 1; // Calculate row count.
				Vector3 pos = ChoiceGrid.transform.localPosition;
				pos.x = -1 * choiceRowCount / 2.0f * ChoiceGrid.cellWidth + 50.0f;
				ChoiceGrid.transform.localPosition = pos;
				ChoiceGrid.Reposition();
			}
		}
	}
	#endregion GUIWindow



	#region Callback
	private void OnConfirmButtonClick()
	{
		switch( state )
		{
			case ESurveyFillingState.Welcome:
			{
				// Start answering survey.
				curQueIndex = 0;
				ShowSurveyQuestion( curQueIndex );
				break;
			}

			case ESurveyFillingState.Filling:
			{
				// The index moves on only when FinishCurrentQuestion accepts an answer; otherwise
				// the same question stays on screen.
				if( FinishCurrentQuestion() )
				{
					curQueIndex++;
					ShowSurveyQuestion( curQueIndex );
				}
				break;
			}

			case ESurveyFillingState.PendingFinished:
			{
				// Submits only when survey info exists and the last answer is accepted; that
				// answer is stored first, so SubmitSurveyAnswer includes it.
				if( curSurveyInfo != null &&
					FinishCurrentQuestion() )
				{
					// Submit surver Result
					SubmitSurveyAnswer();

					// Hide window and survey button.
					Hide( EWindowCloseType.Close );
					if(GUIManager.Instance.GUIModulesController != null) 
					{
						GUIManager.Instance.GUIModulesController.SetSurveyButtonVisible( false, true );
					}

					// Show finish message.
					if( GUIManager.Instance.GUICommonController != null )
					{
						string title = L10NUtil.GetText( "TID_SURVEY_FINISH_TITLE" );
						string tip = L10NUtil.GetText( "TID_SURVEY_FINISH_CONTENT" );
						GUIManager.Instance.GUICommonController.ShowMessageBox(	tip, null, title,
																				MessageBoxButtonsType.OK,
																				true, false,
																				EGUIWindowShowMode.Exclusive,
																				false, false);
					}
				}
				break;
			}

			case ESurveyFillingState.NoSurvey:
			{
				Hide( EWindowCloseType.Close );
				break;
			}

			// Showing the same question again restores the state to Filling or PendingFinished and
			// puts the label back in place.
			case ESurveyFillingState.ConfirmExit:
			{
				// Back to question.
				ShowSurveyQuestion( curQueIndex );
				break;
			}
		}
	}

	private void OnItemSelectedStateChanged( int childID, GameObject itemGO )
	{
		if( itemGO != null )
		{
			// Toggle its state.
			ChoiceItem choice = itemGO.GetComponent<ChoiceItem>();

			// Only one of all can be selected at the same time.
			if( curQueType == (int)ESurveyQuestionType.SingleSelect )
			{
                // Single select clears every other item before the clicked one is flipped, so at
                // most one stays selected, and clicking the selected item deselects it.
                for (int i = 0; i < choices.Count; i++)
                {
                    if (choices[i] != null && choices[i] != choice)
                    {
                        choices[i].SetSelected(false);
                    }
                }
			}

			// Multi-select items flip independently of each other.
			bool selected = choice.IsSelected;
			if( choice != null )
			{
				choice.SetSelected( !selected );
			}
		}
	}

	private string GetAnswerForCurrentQuestion()
	{
		// For extend type
		if( curQueType == (int)ESurveyQuestionType.Extend )
		{
			if( ExtendAnswerLabel != null )
			{
				return ExtendAnswerLabel.text;
			}
			return string.Empty;
		}

		// For Single or moltiPle type/ Combine all choice.
		StringBuilder tmpQueAns = new StringBuilder();
		// Turns item indices into letters. Single select yields the first selected item, e.g. "B";
		// multi select joins all selected items in order with '-', e.g. "A-C"; no selection yields
		// an empty string.
		for( int i = 0; i < choices.Count; i++ )
		{
			// Must be a valid choice item that is selected.
			if( choices[ i ] != null &&
				choices[ i ].gameObject.activeInHierarchy &&
				choices[ i ].IsSelected )
			{
				if( curQueType == (int)ESurveyQuestionType.SingleSelect )
				{
					tmpQueAns.Append( (char)( 'A' + i ) );
					break; // End of loop
				}
				else if( curQueType == (int)ESurveyQuestionType.MultiSelect )
				{
					// Add a "-" to divide all answer.
					if( tmpQueAns.Length > 0 )
					{
						tmpQueAns.Append( '-' );
					}

					tmpQueAns.Append( (char)( 'A' + i ) );
				}
			}
		}
		return tmpQueAns.ToString();
	}

	private bool FinishCurrentQuestion()
	{
		// Get current answer by type.
		string tmpQueAns = string.Empty;
		// The question id must be positive. Free-text answers are accepted even when empty, while
		// choice answers need at least one selection.
		tmpQueAns = GetAnswerForCurrentQuestion();

		// Check id and answer's validity.
		if( curQueID > 0 &&
			( curQueType == (int)ESurveyQuestionType.Extend ||
			!string.IsNullOrEmpty( tmpQueAns ) ) )
		{
			// Rewrite
			if( !surveyAnswers.ContainsKey( curQueID ) )
			{
				surveyAnswers.Add( curQueID, tmpQueAns );
			}
			else
			{
				surveyAnswers[ curQueID ] = tmpQueAns;
			}

			return true;
		}

		return false;
	}

	private void SubmitSurveyAnswer()
	{
		if( curSurveyInfo != null )
		{
			string ext = string.Empty;

			// Just add all [ queID : queAnswer ] pairs together to.
			StringBuilder tmpBuilder = new StringBuilder();
			if( surveyQuestion != null &&
				surveyAnswers != null &&
				surveyQuestion.Count > 0 )
			{
				// Builds "id:answer;" for every question that is not free text, in list order,
				// leaving the answer blank for ids with nothing stored. Example: ids 3 and 5
				// answered "A" and "B-C" give "3:A;5:B-C;".
				for( int i = 0; i < surveyQuestion.Count; i++ )
				{
					if( surveyQuestion[ i ].type != (int)ESurveyQuestionType.Extend )
					{
						// [ queID : queAnswer; ]
						WIStringUtility.AppendInt( tmpBuilder, surveyQuestion[ i ].id );
						tmpBuilder.Append( ":" );

						if( surveyAnswers.ContainsKey( surveyQuestion[ i ].id ) )
						{
							tmpBuilder.Append( surveyAnswers[surveyQuestion[i].id] );
						}

						tmpBuilder.Append( ";" );
					}
					else
					{
						// The free-text answer is sent separately as ext; if the list holds more
						// than one such question, the last one wins.
						ext = surveyAnswers[ surveyQuestion[ i ].id ];
					}
				}
			}
			string ans = tmpBuilder.ToString();

			// Do request here.
			OnlineClient.Instance.OnlineRequest_Home_SurveySubmit( curSurveyInfo.surveyID,ans, ext );
		}
	}

	private void UpdateSubTitle( bool showSubTitle = true )
	{
		// Update subTitle label
		if( labelSubtitle != null )
		{
			labelSubtitle.gameObject.SetActive( showSubTitle );
			// Shows a 1-based position, so index 2 of 5 questions reads "(3/5)".
			labelSubtitle.text = string.Format( "({0}/{1})", curQueIndex + 1, totalQuestionCount );
		}
	}

	protected override void OnCloseButtonClick()
	{
		// Show confirm window.
		if( state == ESurveyFillingState.ConfirmExit )
		{
			// A second click while the prompt is showing closes the window through the base
			// handler.
			base.OnCloseButtonClick();
		}
		else
		{
			// Wait for second click.
			state = ESurveyFillingState.ConfirmExit;

			// Update state
			if( ExtendAnswerPanel != null )
				ExtendAnswerPanel.gameObject.SetActive( false );
			// Hides the answer areas so only the cancel prompt shows; ShowSurveyQuestion later
			// brings back what the question needs.
			if( ChoiceGrid != null )
				ChoiceGrid.gameObject.SetActive( false );
			if( Question != null )
			{
				Question.text = L10NUtil.GetText( "TID_SURVEY_CANCEL_CONTENT" );

				Vector3 tmpPos = QuestionLabelOriPosition;
				// Moves the prompt 140 units below the saved question position.
				tmpPos.y -= 140f;
				Question.transform.localPosition = tmpPos;
			}

			if( ButtonLabel != null )
			{
				ButtonLabel.spriteNameHeight = "text_green_kaishidati";
			}
		}
	}

	/// <summary>
	/// Left empty so clicking the background mask never closes the survey.
	/// </summary>
	protected override void OnBtnMaskClick()
	{
		// Just do nothing, don't allow background mask close.
	}

	private void StopFillingSurveyConfirmCallback( MessageBoxResult result )
	{
		// Closes the window only for a Cancel result; any other result leaves it open.
		if( result == MessageBoxResult.Cancel )
		{
			// Hide this window.
			Hide( EWindowCloseType.Close );
		}
	}
	#endregion Callback
}
