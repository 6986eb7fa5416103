/*
 * Runs one poll question screen, where each component plays the role picked by answerOption: an
 * answer button (A1 to A5), the submit button (Responder) or the results view (Resultado). Start
 * reads the question from ServerCom.questaoEnqueteDados or ServerCom.questaoEnqueteResp and fills
 * the title and five alternatives. For Responder it also shows the point value and starts the
 * countdown; for Resultado it sets one slider per alternative. Answer buttons share state only
 * through the chosenAnswer label, which they overwrite with their code. The submit button reads
 * that label, sends the matching letter through ServerCom and returns to the main scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PerguntaEnquete : PopupManager {
    /// <summary>
    /// Shared by all buttons of the screen: holds "A1" to "A5" after a click, and an empty text
    /// means nothing was chosen yet.
    /// </summary>
    public UILabel chosenAnswer;
    public GameObject timerLabel;
    public UILabel clipboard;
    public GameObject[] answerItem;

    public enum AnswerOption { None, A1, A2, A3, A4, A5, Responder, Resultado };
    public AnswerOption answerOption;
    public AudioClip startSound; 

    private string idQuestao;
    public UILabel pergunta;
   
    /// <summary>
    /// Shows the loading popup and stops the countdown, then maps the chosen code to a letter. For
    /// example "A3" becomes "C", and any other text, including empty, keeps "N". It sends the
    /// letter, waits the given seconds and loads the main scene without reading any reply.
    /// </summary>
    private IEnumerator chooseOpinion(int seconds)
    {
        OpenPopUp(SystemMessage.PopupMessage.LOADING_POPUP_TYPE);

        timerLabel.GetComponent<TimerText>().stopTimer = true;
        string opcao = "N";

        switch (chosenAnswer.text)
        {
            case "A1": opcao = "A"; break;
            case "A2": opcao = "B"; break;
            case "A3": opcao = "C"; break;
            case "A4": opcao = "D"; break;
            case "A5": opcao = "E"; break;
        }
       
        ServerCom.CallApiQuestaoEnquete(idQuestao, opcao);

        yield return new WaitForSeconds(seconds);
       Application.LoadLevel("6-Principal");

    }
    /// <summary>
    /// `new` hides the base Start. base.Start must run first so the popup references exist before
    /// any OpenPopUp call.
    /// </summary>
    new void Start()
    {
        base.Start();

        ServerCom.ResetDimScreenTime();

        Dictionary<string, object> dados = new Dictionary<string, object>();

        // For answer buttons dados stays an empty dictionary; it is read only inside the
        // Responder/Resultado branch below.
        if (answerOption.Equals(AnswerOption.Responder))
        {
            dados = ServerCom.questaoEnqueteDados["questao"] as Dictionary<string, object>;
            
        }
        else if (answerOption.Equals(AnswerOption.Resultado))
        {
            dados = ServerCom.questaoEnqueteResp["questao"] as Dictionary<string, object>;
            
        }
       

        // Needs at least five answerItem entries; indices 0 to 4 map to alternatives A to E.
        if (answerItem != null)
        {
            if (answerOption.Equals(AnswerOption.Responder) || answerOption.Equals(AnswerOption.Resultado))
            {
                idQuestao = dados["id"].ToString();
                pergunta.text = dados["titulo"].ToString();
                changeOpt(answerItem[0], dados["alternativaA"], "label", answerOption);
                changeOpt(answerItem[1], dados["alternativaB"], "label", answerOption);
                changeOpt(answerItem[2], dados["alternativaC"], "label", answerOption);
                changeOpt(answerItem[3], dados["alternativaD"], "label", answerOption);
                changeOpt(answerItem[4], dados["alternativaE"], "label", answerOption);

                if (answerOption.Equals(AnswerOption.Responder))
                {
                    clipboard.text = (dados["valendo"].ToString());
                    // "tempo" is parsed as a float number of seconds for the TimerText countdown.
                    timerLabel.GetComponent<TimerText>().seconds = float.Parse(dados["tempo"].ToString());
                    timerLabel.GetComponent<TimerText>().StartCoroutine("Timer");
                }
                else if (answerOption.Equals(AnswerOption.Resultado) && answerItem != null)
                {
                    // Each "resultado" value is parsed as a float and written straight into that
                    // item's UISlider value.
                    changeOpt(answerItem[0], dados["resultadoA"], "slider");
                    changeOpt(answerItem[1], dados["resultadoB"], "slider");
                    changeOpt(answerItem[2], dados["resultadoC"], "slider");
                    changeOpt(answerItem[3], dados["resultadoD"], "slider");
                    changeOpt(answerItem[4], dados["resultadoE"], "slider");
                }
            }
        }


        NGUITools.PlaySound(startSound);
    }

    void Update()
    {
        // On the submit object, once the countdown value is exactly 0, the scene returns to the
        // main screen without sending an answer.
        if ((answerOption == AnswerOption.Responder) && (timerLabel.GetComponent<TimerText>().seconds == 0))
        {
            Application.LoadLevel("6-Principal");
        }

    }

    /// <summary>
    /// Answer buttons only record their code in chosenAnswer; sending happens when the Responder
    /// button is clicked.
    /// </summary>
    void OnClick()
    {
        switch (answerOption)
        {
            case AnswerOption.A1:
                chosenAnswer.text = "A1";
                break;

            case AnswerOption.A2:
                chosenAnswer.text = "A2";
                break;
            case AnswerOption.A3:
                chosenAnswer.text = "A3";
                break;
            case AnswerOption.A4:
                chosenAnswer.text = "A4";
                break;
            case AnswerOption.A5:
                chosenAnswer.text = "A5";
                break;

            case AnswerOption.Responder:
                ChooseOpinion();
                break;

            default:
                break;
        }
    }
    public void ChooseOpinion()
    {
        // An empty chosenAnswer opens an alert instead of submitting; the alert's Yes button is
        // handled by PopUpButton.
        if(!System.Object.Equals(string.Empty,chosenAnswer.text))
        {
            StartCoroutine(chooseOpinion(2));
        }else
        {
            OpenPopUp(SystemMessage.PopupMessage.ALERT_POPUP_TYPE, SystemMessage.PopupMessage.ANSWER_REQUIRED_TITLE, SystemMessage.PopupMessage.ANSWER_REQUIRED_BODY);
      
        }
    }
   

   /// <summary>
   /// Null values leave the item untouched, so its alternative stays in whatever active state the
   /// scene gave it. For "label" the label path depends on option (Responder or Resultado); for
   /// "slider" option is ignored and the item is not activated here.
   /// </summary>
   void changeOpt(GameObject item, object value, string target, AnswerOption option = AnswerOption.None)
    {
        if (value != null)
        {
            if ("label".Equals(target))
            {
                UILabel label = new UILabel();

                if (option.Equals(AnswerOption.Responder))
                {
                    label = item.transform.Find("Label").GetComponent<UILabel>();
                }
                else if (option.Equals(AnswerOption.Resultado))
                {
                    label = item.transform.Find("Texts").transform.Find("Label (Name Result)").GetComponent<UILabel>();
                }

                label.text = value.ToString();
                item.SetActive(true);
            }
            else if ("slider".Equals(target))
            {
                item.GetComponent<UISlider>().value = float.Parse(value.ToString());
            }
        }
    }

    /// <summary>
    /// Closes the answer-required alert when its confirm button reports Yes.
    /// </summary>
    protected override void PopUpButton(ButtonManager.AnswerValue answerValue)
    {
        if (answerValue.Equals(ButtonManager.AnswerValue.Yes))
        {
            ClosePopup(SystemMessage.PopupMessage.ALERT_POPUP_TYPE);
        }
    }
}
