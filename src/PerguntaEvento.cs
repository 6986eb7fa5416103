/*
 * Drives a match event question in three stages, each handled by a separate component chosen by
 * answerType and panel state. The question stage loads the question and match from
 * ServerCom.questaoEventoDados, starts the countdown, fills up to six options and refreshes the
 * scoreboard. The bet stage relabels the same options with point values. Guess and Bet buttons
 * write a code into the shared final labels. The Result stage turns those codes into letters,
 * sends them, polls for the server's reply, shows right, wrong or cancelled, and returns to the
 * main scene. The static dictionaries carry data between these components, so the question stage
 * must start before the others read it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SystemMessage;

public class PerguntaEvento : PopupManager
{
    /// <summary>
    /// Scene objects and labels shared between stages; finalGuessCodLabel and finalBetCodLabel
    /// carry the "G"/"B" codes from the click stage to Result.
    /// </summary>
    public GameObject resultPanel;
    public GameObject betPanel;
    public GameObject timerSprite;
    public GameObject timerLabel;
    public GameObject backgroundAnswer;
    public GameObject labelQuestion;
    public UILabel labelResult;
    public GameObject scoreboard;
    public UILabel answerLabel;
    public UILabel finalGuessAnswerLabel;
    public UILabel finalBetAnswerLabel;
    public UILabel finalGuessCodLabel;
    public UILabel finalBetCodLabel;

    public enum AnswerNumber { None, A1, A2, A3, A4, A5, A6 };
    public AnswerNumber answerNumber;
    public enum AnswerType { None, Guess, Bet, Result };
    public AnswerType answerType;
    public AudioClip startSound;
    public AudioClip soundRightAnswer;
    public AudioClip soundWrongAnswer;

    /// <summary>
    /// Static, so every PerguntaEvento component sees the same question and match data regardless
    /// of which one loaded it.
    /// </summary>
    private static Dictionary<string, object> dadosQuestao;
    private static Dictionary<string, object> dadosPartida;
    private static Dictionary<string, object> respostaAposta;
    private static Dictionary<string, object> dados = null;

    /// <summary>
    /// Option buttons, filled with alternatives in the question stage and with bet values in the
    /// bet stage.
    /// </summary>
    public GameObject r1;
    public GameObject r2;
    public GameObject r3;
    public GameObject r4;
    public GameObject r5;
    public GameObject r6;

    private string optSentToServer;
    private string curretPopUpCalled;

    /// <summary>
    /// Maps stored codes to letters, for example "G2" to "B" and "B4" to "D". A code that matches
    /// no case leaves the value null, and null is what gets sent.
    /// </summary>
    private IEnumerator Result(int seconds)
    {

        string sopt = null, sbet = null;

        switch (finalGuessCodLabel.text)
        {
            case "G1":
                sopt = "A";
                break;

            case "G2":
                sopt = "B";
                break;

            case "G3":
                sopt = "C";
                break;

            case "G4":
                sopt = "D";
                break;

            case "G5":
                sopt = "E";
                break;

            case "G6":
                sopt = "F";
                break;
        }

        switch (finalBetCodLabel.text)
        {
            case "B1":
                sbet = "A";
                break;

            case "B2":
                sbet = "B";
                break;

            case "B3":
                sbet = "C";
                break;

            case "B4":
                sbet = "D";
                break;

            case "B5":
                sbet = "E";
                break;

            case "B6":
                sbet = "F";
                break;
        }

        ServerCom.CallApiQuestaoEvento(dadosQuestao["id"].ToString(), sopt, sbet);
 
        optSentToServer = sopt;

        yield return new WaitForSeconds(seconds);

        // Polling for the reply starts only after the fixed delay following the API call.
        StartCoroutine(waitServerAnswer());

    }

    /// <summary>
    /// Checks once per second for a reply containing "questao", up to 120 checks (about two
    /// minutes). TryGetValue fills questao when the key appears, so a timeout leaves it null and
    /// skips straight to the final wait.
    /// </summary>
    private IEnumerator waitServerAnswer()
    {
        object questao = null;
        int cont = 0;
        while((cont < 120) && ((ServerCom.questaoEventoRspst == null) || (!ServerCom.questaoEventoRspst.TryGetValue("questao", out questao))))
        {
            yield return new WaitForSeconds(1);

            cont++;
        }

        if (questao != null) {

            Dictionary<string, object> resposta = ServerCom.questaoEventoRspst["questao"] as Dictionary<string, object>;
         
            // Replaces the match data with the reply's version, so actionAnswer shows the scores
            // returned with the result.
            dadosPartida = ServerCom.questaoEventoRspst["partida"] as Dictionary<string, object>;

            // "anulada" true means the event was cancelled: a popup is shown instead of right or
            // wrong, and the scene still returns to the main screen after the wait.
            if ((bool)resposta["anulada"])
            {
                OpenPopUp(
                    SystemMessage.PopupMessage.ALERT_POPUP_TYPE,
                    SystemMessage.PopupMessage.CANCELED_EVENT_TITLE,
                    SystemMessage.PopupMessage.CANCELED_EVENT_BODY,
                    SystemMessage.PopupMessage.OK_BUTTON
                );

            }
            else
            {
                actionAnswer((bool)resposta["acertou"]);
            }
        }
        
        yield return new WaitForSeconds(3);
        Application.LoadLevel("6-Principal");
    }

    void changeOpt(GameObject item, object value)
    {
        if (value != null)
        {
            item.transform.Find("Label").GetComponent<UILabel>().text = value.ToString();
            item.SetActive(true);
        }
    }

    /// <summary>
    /// Three independent checks decide which stage this component runs; a component can match more
    /// than one.
    /// </summary>
    new void Start()
    {
        base.Start();

        ServerCom.ResetDimScreenTime();

        NGUITools.PlaySound(startSound);

        // Question stage: a component with no answer type whose bet panel is hidden.
        if (answerType.Equals(AnswerType.None) && !betPanel.activeSelf)
        {
            dados = ServerCom.questaoEventoDados;
            dadosQuestao = dados["questao"] as Dictionary<string, object>;
            dadosPartida = dados["partida"] as Dictionary<string, object>;

            labelQuestion.GetComponent<UILabel>().text = dadosQuestao["titulo"].ToString();
            timerLabel.GetComponent<TimerText>().seconds = float.Parse(dadosQuestao["tempo"].ToString());
            timerLabel.GetComponent<TimerText>().StartCoroutine("Timer");

            changeOpt(r1, dadosQuestao["alternativaA"]);
            changeOpt(r2, dadosQuestao["alternativaB"]);
            changeOpt(r3, dadosQuestao["alternativaC"]);
            changeOpt(r4, dadosQuestao["alternativaD"]);
            changeOpt(r5, dadosQuestao["alternativaE"]);
            changeOpt(r6, dadosQuestao["alternativaF"]);


            GameObject cg = scoreboard.transform.Find("CurrentGameScore").gameObject;
            // Flag sprites are named from lowercased team codes, for example time_A "BRA" gives
            // "flag-bra".
            cg.transform.Find("Sprite (FlagA)").GetComponent<UISprite>().spriteName = "flag-" + dadosPartida["time_A"].ToString().ToLower();
            cg.transform.Find("Sprite (FlagB)").GetComponent<UISprite>().spriteName = "flag-" + dadosPartida["time_B"].ToString().ToLower();
            cg.transform.Find("Label (ScoreA)").GetComponent<UILabel>().text = dadosPartida["time_A_placar"].ToString();
            cg.transform.Find("Label (ScoreB)").GetComponent<UILabel>().text = dadosPartida["time_B_placar"].ToString();

            // Score and remaining bet balls are stored in PlayerPrefs before the Scoreboard is
            // asked to refresh.
            PlayerPrefs.SetInt("PlayerScore", int.Parse(dadosPartida["pontosTotais"].ToString()));
            PlayerPrefs.SetInt("BetBallsAvailable", int.Parse(dadosPartida["bolasRestantes"].ToString()));
            scoreboard.GetComponent<Scoreboard>().UpdateCurrentScore();
            scoreboard.GetComponent<Scoreboard>().UpdateBetBallsRoot();

        }

        // Bet stage: reads bet values from dadosQuestao as already loaded, so the question stage
        // must have run earlier.
        if (null != betPanel && betPanel.activeSelf)
        {
            changeOpt(r1, dadosQuestao["apostaA"]);
            changeOpt(r2, dadosQuestao["apostaB"]);
            changeOpt(r3, dadosQuestao["apostaC"]);
            changeOpt(r4, dadosQuestao["apostaD"]);
            changeOpt(r5, dadosQuestao["apostaE"]);
            changeOpt(r6, dadosQuestao["apostaF"]);
        }

        // Result stage: hides the question, stops both the text and sprite timers, then submits
        // after 3 seconds.
        if (answerType.Equals(AnswerType.Result) && null != resultPanel && resultPanel.activeSelf)
        {
            labelQuestion.SetActive(false);
            timerLabel.GetComponent<TimerText>().stopTimer = true;
            timerSprite.GetComponent<Timer>().stopTimer = true;
            StartCoroutine(Result(3));
        }
    }
    void Update()
    {
        // While the bet panel is active, the question label is overwritten every frame with the
        // bet prompt.
        if (answerType.Equals(AnswerType.None) && betPanel.activeSelf)
        {
            labelQuestion.GetComponent<UILabel>().text = "VALENDO QUANTOS PONTOS?";
        }
        KeyPressed();
    }
    /// <summary>
    /// A click records the button's visible text and its code. Guess buttons write "G" codes and
    /// Bet buttons write "B" codes, which Result reads later.
    /// </summary>
    void OnClick()
    {
        switch (answerType)
        {
            case AnswerType.Guess:
                finalGuessAnswerLabel.text = answerLabel.text;
                switch (answerNumber)
                {
                    case AnswerNumber.A1:
                        finalGuessCodLabel.text = "G1";
                        break;
                    case AnswerNumber.A2:
                        finalGuessCodLabel.text = "G2";
                        break;
                    case AnswerNumber.A3:
                        finalGuessCodLabel.text = "G3";
                        break;
                    case AnswerNumber.A4:
                        finalGuessCodLabel.text = "G4";
                        break;
                    case AnswerNumber.A5:
                        finalGuessCodLabel.text = "G5";
                        break;
                    case AnswerNumber.A6:
                        finalGuessCodLabel.text = "G6";
                        break;
                }

                break;

            case AnswerType.Bet:
                finalBetAnswerLabel.text = answerLabel.text;

                switch (answerNumber)
                {
                    case AnswerNumber.A1:
                        finalBetCodLabel.text = "B1";
                        break;
                    case AnswerNumber.A2:
                        finalBetCodLabel.text = "B2";
                        break;
                    case AnswerNumber.A3:
                        finalBetCodLabel.text = "B3";
                        break;
                    case AnswerNumber.A4:
                        finalBetCodLabel.text = "B4";
                        break;
                    case AnswerNumber.A5:
                        finalBetCodLabel.text = "B5";
                        break;
                    case AnswerNumber.A6:
                        finalBetCodLabel.text = "B6";
                        break;
                }
                break;
        }
    }

    #region specific metods
    /// <summary>
    /// Escape opens a confirm popup asking to skip the event; curretPopUpCalled tells PopUpButton
    /// which popup answered.
    /// </summary>
    void KeyPressed()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OpenPopUp(
                SystemMessage.PopupMessage.CONFIRM_POPUP_TYPE,
                SystemMessage.PopupMessage.BACK_MAIN_SCENE_TITLE,
                SystemMessage.PopupMessage.BACK_MAIN_SCENE_BODY,
                SystemMessage.PopupMessage.CONFIRM_BUTTON,
                SystemMessage.PopupMessage.CANCEL_BUTTON
            );

            curretPopUpCalled = "confirm";
        }
    }

    /// <summary>
    /// Picks text, background sprite and clip by result, and plays the clip through this
    /// GameObject's AudioSource. The [RRGGBB]...[-] markup is NGUI label coloring. It then saves
    /// the reply's score and bet balls and shows both team scores.
    /// </summary>
    private void actionAnswer(bool result)
    {

        string msg;
        string spriteName;
        AudioSource audio = this.gameObject.GetComponent<AudioSource>();

        if (result)
        {
            msg = "[1FB864]ACERTOU!!![-]";
            spriteName = "ball-question-background-right-answer";
            audio.clip = soundRightAnswer;

        }
        else
        {
            msg = "[E74C3C]ERROU!!![-]";
            spriteName = "ball-question-background-wrong-answer";
            audio.clip = soundWrongAnswer;

        }
        audio.Play();

        backgroundAnswer.GetComponent<UISprite>().spriteName = spriteName;
        backgroundAnswer.SetActive(true);

        labelResult.text = msg;
        PlayerPrefs.SetInt("PlayerScore", int.Parse(dadosPartida["pontosTotais"].ToString()));
        PlayerPrefs.SetInt("BetBallsAvailable", int.Parse(dadosPartida["bolasRestantes"].ToString()));
        scoreboard.GetComponent<Scoreboard>().UpdateCurrentScore();
        scoreboard.GetComponent<Scoreboard>().UpdateBetBallsRoot();

        GameObject cg = scoreboard.transform.Find("CurrentGameScore").gameObject;
        cg.transform.Find("Label (ScoreA)").GetComponent<UILabel>().text = dadosPartida["time_A_placar"].ToString();
        cg.transform.Find("Label (ScoreB)").GetComponent<UILabel>().text = dadosPartida["time_B_placar"].ToString();
    }

    /// <summary>
    /// Yes on the skip confirm loads the main scene, and No closes the confirm popup.
    /// </summary>
    protected override void PopUpButton(ButtonManager.AnswerValue answerValue)
    {
        if (answerValue.Equals(ButtonManager.AnswerValue.Yes))
        {
            switch (curretPopUpCalled)
            {
                case "confirm": Application.LoadLevel("6-Principal"); ClosePopup(SystemMessage.PopupMessage.CONFIRM_POPUP_TYPE); break;
                case "alert": ClosePopup(SystemMessage.PopupMessage.ALERT_POPUP_TYPE); break;
            }
        }
        else if (answerValue.Equals(ButtonManager.AnswerValue.No))
        {
            ClosePopup(SystemMessage.PopupMessage.CONFIRM_POPUP_TYPE);
        }
    }
    #endregion
}
