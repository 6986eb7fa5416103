/*
 * Static cache of profile pictures keyed by id, kept for the whole run. A missing id returns null.
 * Null pictures are never stored, so the caller can fetch again, and a later add for the same id
 * replaces the old picture.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextureManager {

	// Fotos de perfil dos amigos, guardadas enquanto o jogo roda
	private static Dictionary<string, Texture2D> fotosPerfil = new Dictionary<string, Texture2D>();

	#region PROFILE PICTURES
	public static Texture2D GetProfilePictureByProfileId(string fbId) {
		Texture2D foto = null;
		fotosPerfil.TryGetValue(fbId, out foto);
		return foto;
	}

	public static void AddProfilePicture(string fbId, Texture2D picture) {
		if(null != picture) {
			fotosPerfil[fbId] = picture;
		}
	}
	#endregion
}
