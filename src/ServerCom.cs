/*
 * Static server calls. Each one builds form fields, posts to urlServidor plus the API name, waits
 * until the request is done, and turns a JSON object reply into a dictionary. It gets null on an
 * error or a non-object reply. The static question fields keep the latest question data for the
 * question scenes. It also downloads profile pictures and stops the screen from sleeping.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ServerCom {

	#region SETTINGS
	// Endereço do servidor do jogo e do Facebook, para as fotos de perfil
	public static string urlServidor = "http://localhost:8080/";
	public static string urlFacebook = "https://graph.facebook.com/";
	#endregion

	#region QUESTOES
	/// <summary>
	/// Set by CallApiAtualizacaoPartida according to "tipo". Being static, these fields outlive the
	/// scene load that follows.
	/// </summary>
	public static Dictionary<string, object> questaoEventoDados;
	/// <summary>
	/// Holds the last reply of CallApiQuestaoEvento, including null on a failure.
	/// </summary>
	public static Dictionary<string, object> questaoEventoRspst;
	public static Dictionary<string, object> questaoEnqueteDados;
	public static Dictionary<string, object> questaoEnqueteResp;
	#endregion

	#region API
	/// <summary>
	/// Sends an empty form.
	/// </summary>
	public static Dictionary<string, object> CallApiPartidas() {
		return CallApi("partidas", new WWWForm());
	}

	public static Dictionary<string, object> CallApiAmigosPartida(string idPartida) {
		WWWForm form = new WWWForm();
		form.AddField("id_partida", idPartida);
		return CallApi("amigosPartida", form);
	}

	public static Dictionary<string, object> SendMatchUserChose(long idMatch, string escolha) {
		WWWForm form = new WWWForm();
		form.AddField("id_partida", idMatch.ToString());
		form.AddField("escolha", escolha);
		return CallApi("escolherPartida", form);
	}

	public static Dictionary<string, object> CallApiPalpitar(string idPartida, string timeApalpite, string timeBpalpite) {
		WWWForm form = new WWWForm();
		form.AddField("id_partida", idPartida);
		form.AddField("time_A_palpite", timeApalpite);
		form.AddField("time_B_palpite", timeBpalpite);
		return CallApi("palpitar", form);
	}

	// Guarda a questão que chegar conforme o seu tipo
	public static Dictionary<string, object> CallApiAtualizacaoPartida(string idPartida) {
		WWWForm form = new WWWForm();
		form.AddField("id_partida", idPartida);
		Dictionary<string, object> atualizacao = CallApi("atualizacaoPartida", form);

		// An unknown tipo, or a missing one, changes no stored question, yet the reply is still
		// returned.
		if(null != atualizacao && atualizacao.ContainsKey("tipo")) {
			switch(atualizacao["tipo"] as string) {
				case "evento" : questaoEventoDados = atualizacao; break;
				case "enquete" : questaoEnqueteDados = atualizacao; break;
				case "enqueteResultado" : questaoEnqueteResp = atualizacao; break;
			}
		}
		return atualizacao;
	}

	public static Dictionary<string, object> CallApiQuestaoEnquete(string idQuestao, string opcao) {
		WWWForm form = new WWWForm();
		form.AddField("id_questao", idQuestao);
		form.AddField("opcao", opcao);
		return CallApi("questaoEnquete", form);
	}

	public static Dictionary<string, object> CallApiQuestaoEvento(string idQuestao, string palpite, string aposta) {
		WWWForm form = new WWWForm();
		form.AddField("id_questao", idQuestao);
		form.AddField("palpite", palpite);
		form.AddField("aposta", aposta);
		questaoEventoRspst = CallApi("questaoEvento", form);
		return questaoEventoRspst;
	}

	/// <summary>
	/// Returns null when the download reports an error. TextureManager.AddProfilePicture ignores
	/// null.
	/// </summary>
	public static Texture2D GetFacebookProfilePicture(string fbId) {
		WWW www = new WWW(urlFacebook + fbId + "/picture");
		while(!www.isDone) {}
		return (null == www.error) ? www.texture : null;
	}

	private static Dictionary<string, object> CallApi(string nome, WWWForm form) {
		WWW www = new WWW(urlServidor + nome, form);
		while(!www.isDone) {}

		// A failure is logged with the API name and comes back as null.
		if(null != www.error) {
			Debug.Log("ServerCom " + nome + ": " + www.error);
			return null;
		}
		// The "as" cast gives null when the top-level JSON is not an object, for example an array.
		return Facebook.MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;
	}
	#endregion

	#region SCREEN
	// O aparelho não escurece a tela enquanto uma questão está aberta
	public static void ResetDimScreenTime() {
		// Sets the screen sleep timeout to never sleep.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	#endregion
}
