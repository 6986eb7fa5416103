/*
 * Holds the text constants passed to PopupManager.OpenPopUp. There are three popup type keys,
 * which must match the strings in PopupManager's switch statements, plus button captions and
 * user-facing Portuguese title and body pairs. The fields are public static and not readonly, so
 * any code can reassign them at runtime.
 */
namespace SystemMessage
{
    public class PopupMessage
    {
        /// <summary>
        /// Popup type keys; changing one without changing the matching case in PopupManager makes
        /// OpenPopUp and ClosePopup ignore that popup.
        /// </summary>
        public static string ALERT_POPUP_TYPE = "alert";
        public static string CONFIRM_POPUP_TYPE = "confirm";
        public static string LOADING_POPUP_TYPE = "loading";

        /// <summary>
        /// Captions written into the popup buttons' labels by FillPopUpLables.
        /// </summary>
        public static string CONFIRM_BUTTON = "Confirmar";
        public static string CANCEL_BUTTON = "Cancelar";
        public static string OK_BUTTON = "OK";
        public static string DISCARD_BUTTON = "Descartar";
        

        /// <summary>
        /// Each message is a _TITLE and _BODY pair, passed together as the title and body arguments
        /// of OpenPopUp.
        /// </summary>
        public static string GAME_DISABLE_ENTER_TITLE = "Partida fechada!";
        /// <summary>
        /// "\n" forces a line break inside the popup body label.
        /// </summary>
        public static string GAME_DISABLE_ENTER_BODY = "Esta partida ainda não está\naberta para jogar";

        public static string SCORE_QUESTION_POPUP_TITLE = "Dê seu palpite!";
        public static string SCORE_QUESTION_POPUP_BODY = "Você precisa escolher\num resultado como palpite";

        public static string NO_INTERNET_CONECTION_TITLE = "Sem Conexão!";
        public static string NO_INTERNET_CONECTION_BODY = "Você precisa ter conexão com a internet para jogar";

        public static string SELECT_GAME_TITLE_TESTE = "Aguarde!";
        public static string SELECT_GAME_BODY_TESTE = "Os jogos ainda não\ncomeçaram";

        /// <summary>
        /// Shown by PerguntaEvento when the server marks the event as cancelled ("anulada").
        /// </summary>
        public static string CANCELED_EVENT_TITLE = "Evento cancelado!";
        public static string CANCELED_EVENT_BODY = "Este evento foi cancelado";
        
        /// <summary>
        /// Shown by PerguntaEnquete when the submit button is clicked with no alternative chosen.
        /// </summary>
        public static string ANSWER_REQUIRED_TITLE = "Resposta requerida!";
        public static string ANSWER_REQUIRED_BODY = "Caso queria respoder essa pergunta, é necessário que escolha uma opção";

        public static string UNKWON_ERRO_TITLE = "Erro!";
        public static string UNKWON_ERRO_BODY = "Ocorreu um erro. Reinicie o aplicativo e tente novamente";

        public static string BLOCKED_BY_FACEBOOK_TITLE = "Erro Facebook!";
        public static string BLOCKED_BY_FACEBOOK_BODY = "O facebook ou algo relacionado a ele impediu seu acesso";

        public static string BLOCKED_USER_TITLE = "Usuário Bloqueado!";
        public static string BLOCKED_USER_BODY = "Você está bloqueado para executar essa função.";

        public static string BLOCKED_INTERNAL_ERRO_TITLE = "Erro Interno do Servidor!";
        public static string BLOCKED_INTERNAL_ERRO_BODY = "Ocorreu um erro interno do servidor, tente novamente mais tarde.";

        public static string EXPIRED_SESSION_TITLE = "Sessão Expirada!";
        public static string EXPIRED_SESSION_BODY = "Sua sessão está expirada.\nFaça login novamente";

        public static string REQUIRED_UPDATE_TITLE = "Aplicativo desatualizado!";
        public static string REQUIRED_UPDATE_BODY = "Faça download da nova versão do aplicativo e venha se divertir novamente";

        public static string REQUIRED_MAINTENANCE_TITLE = "Servidores em manutenção!";
        public static string REQUIRED_MAINTENANCE_BODY = "Os servidores do Bolada Mix estão em manutenção. Tente novamente mais tarde";

        public static string GAME_EXIT_TITLE = "Sair do Jogo!";
        public static string GAME_EXIT_BODY = "Você deseja sair do jogo?";

        public static string SELECT_GAME_TITLE = "Selecionar Jogo!";
        public static string SELECT_GAME_BODY = "Você confirma sua\nparticipação nessa partida?";

        public static string UNSELECT_GAME_TITLE = "Deixar partida!";
        public static string UNSELECT_GAME_BODY = "Você deseja deixar\nde apostar nessa partida?";

        public static string SHARE_SCREEN_TITLE = "Compartilhar!";
        public static string SHARE_SCREEN_BODY = "Deseja compartilhar esta tela no Facebook?";

        /// <summary>
        /// Used by the Escape confirm popup in PerguntaEvento, asking whether to skip the event and
        /// go back to the main screen.
        /// </summary>
        public static string BACK_MAIN_SCENE_TITLE = "Voltar!";
        public static string BACK_MAIN_SCENE_BODY = "Deseja pular este evento e voltar à tela principal?";

        /// <summary>
        /// The tip messages share the same title text and differ only in their bodies.
        /// </summary>
        public static string TIP_WIFI_BEST_PERFORMANCE_TITLE = "Dica!";
        public static string TIP_WIFI_BEST_PERFORMANCE_BODY = "Utilizar Wi-Fi traz maior interatividade e reduz o consumo de banda";

        public static string TIP_KEEP_OPEN_TITLE = "Dica!";
        public static string TIP_KEEP_OPEN_BODY = "Para pontuar nas partidas é preciso estar com o BoladaMix aberto e visível";

        public static string TIP_SHARE_BUTTON_TITLE = "Dica!";
        public static string TIP_SHARE_BUTTON_BODY = "Use o botão de compartilhar no menu principal para postar a tela no Facebook";

        public static string TIP_ENTER_MATCH_TITLE = "Dica!";
        public static string TIP_ENTER_MATCH_BODY = "Para pontuar lembresse de entrar na partida alguns minutos antes dela começar";
    }
}
