/*
 * Polls the server every intervalo seconds for as long as the object lives. Only after
 * StartMatch(true), and only while a watched match id is set, does a poll fetch updates. ServerCom
 * stores the update by type before this loads the matching question scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MatchUpdateManager : MonoBehaviour {

	public float intervalo = 5;

	/// <summary>
	/// The flag is static, so StartMatch needs no instance and the flag is shared by every
	/// instance.
	/// </summary>
	private static bool partidaIniciada = false;

	#region START MATCH
	public static void StartMatch(bool iniciar) {
		partidaIniciada = iniciar;
	}
	#endregion

	void Start() {
		StartCoroutine(AtualizarPartida());
	}

	#region ATUALIZAR PARTIDA
	// Enquanto a partida está iniciada, pergunta ao servidor o que há de novo e abre a questão que chegar
	private IEnumerator AtualizarPartida() {
		while(true) {
			// The wait comes first, so the first poll happens intervalo seconds after Start.
			yield return new WaitForSeconds(intervalo);

			int idMatchWatching = PlayerPrefs.GetInt("IdMatchWatching");
			if(partidaIniciada && 0 != idMatchWatching) {
				Dictionary<string, object> atualizacao = ServerCom.CallApiAtualizacaoPartida(idMatchWatching.ToString());

				if(null != atualizacao && atualizacao.ContainsKey("tipo")) {
					switch(atualizacao["tipo"] as string) {
						case "evento" : Application.LoadLevel("7-PerguntaEvento"); break;
						case "enquete" : Application.LoadLevel("11-PerguntaEnquete"); break;
						case "enqueteResultado" : Application.LoadLevel("12-PerguntaEnqueteResultado"); break;
					}
				}
			}
		}
	}
	#endregion
}
