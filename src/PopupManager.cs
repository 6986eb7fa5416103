/*
 * Base for screens that show shared alert, confirm and loading popups. Start finds the scene
 * object named "PopUps" and caches its children by exact name. OpenPopUp sets each popup button's
 * ButtonManager.obj to this GameObject, fills the labels and activates the popup. Subclasses
 * implement PopUpButton to react to Yes or No and call ClosePopup, and they must call base.Start
 * before opening any popup, or the cached fields stay null.
 */
using UnityEngine;

public abstract class PopupManager : MonoBehaviour
{
    protected GameObject alertPopUp = null;
    protected GameObject confirmPopUp = null;
    protected GameObject loadingPopUp = null;

    private enum AnswerValue { Yes, No };
    private AnswerValue answerValue;

    public virtual void Start()
    {
        GetPopups();
    }
    /// <summary>
    /// Each subclass decides what Yes or No does for the popup it opened.
    /// </summary>
    abstract protected void PopUpButton(ButtonManager.AnswerValue answerValue);

    /// <summary>
    /// Requires an object named "PopUps"; children with other names are ignored, and a missing
    /// child leaves its field null.
    /// </summary>
    protected void GetPopups()
    {
        GameObject popUps = GameObject.Find("PopUps");

        for (int i = 0; i < popUps.transform.childCount; i++)
        {
            Transform currentChild = popUps.transform.GetChild(i);
            switch (currentChild.name)
            {
                case "PopUp (Alert)": alertPopUp = currentChild.gameObject; break;
                case "PopUp (Confirm)": confirmPopUp = currentChild.gameObject; break;
                case "PopUp (Loading)": loadingPopUp = currentChild.gameObject; break;
            }
        }
    }

    /// <summary>
    /// popUpType must equal one of the PopupMessage type strings; any other value does nothing.
    /// Loading popups take no text and get no button owner.
    /// </summary>
    protected void OpenPopUp(string popUpType, string textTitle = null, string textBody = null, string textConfirmButton = null, string textCancelButton = null)
    {

        switch (popUpType)
        {
            case "alert":
                Debug.Log("this.alertPopUp" + this.alertPopUp);
                this.alertPopUp.transform.Find("PopUpBox").transform.Find("Button (Confirmar)").GetComponent<ButtonManager>().obj = this.gameObject;

                this.alertPopUp = FillPopUpLables(this.alertPopUp, textTitle, textBody, textConfirmButton);
                NGUITools.SetActive(this.alertPopUp, true);
                break;

            case "confirm":
                this.confirmPopUp.transform.Find("PopUpBox").transform.Find("Button (Confirmar)").GetComponent<ButtonManager>().obj = this.gameObject;
                this.confirmPopUp.transform.Find("PopUpBox").transform.Find("Button (Cancelar)").GetComponent<ButtonManager>().obj = this.gameObject;

                this.confirmPopUp = FillPopUpLables(this.confirmPopUp, textTitle, textBody, textConfirmButton, textCancelButton);
                NGUITools.SetActive(this.confirmPopUp, true);
                break;

            case "loading":
                NGUITools.SetActive(this.loadingPopUp, true);
                break;
        }
    }
    protected void ClosePopup(string popUpType)
    {
        switch (popUpType)
        {
            case "alert":
                NGUITools.SetActive(this.alertPopUp, false);
                break;

            case "confirm":
                NGUITools.SetActive(this.confirmPopUp, false);
                break;

            case "loading":
                NGUITools.SetActive(this.loadingPopUp, false);
                break;
        }
    }
    /// <summary>
    /// Sets title, body and confirm button text; the cancel button text is set only when one is
    /// given, so alerts leave it unchanged.
    /// </summary>
    private GameObject FillPopUpLables(GameObject popUp, string textTitle, string textBody, string textConfirmButton, string textCancelButton = null)
    {
        popUp.transform.Find("PopUpBox").transform.Find("Label (Title)").GetComponent<UILabel>().text = textTitle;
        popUp.transform.Find("PopUpBox").transform.Find("Label (Body)").GetComponent<UILabel>().text = textBody;
        popUp.transform.Find("PopUpBox").transform.Find("Button (Confirmar)").GetComponent<UILabel>().text = textConfirmButton;
        if (textCancelButton != null)
        {
            popUp.transform.Find("PopUpBox").transform.Find("Button (Cancelar)").GetComponent<UILabel>().text = textCancelButton;
        }

        return popUp;
    }


}
