using UnityEngine;
using System.IO;

/// <summary>
/// File util.
/// </summary>
public class FileUtil : MonoBehaviour {

	#region SAVE TEXTURE TO FILE
	/// <summary>
	/// Saves the texture to file.
	/// </summary>
	/// <param name='texture'>
	/// Texture.
	/// </param>
	/// <param name='fileName'>
	/// File name.
	/// </param>
	public static void SaveTextureToFile(Texture2D texture, string fileName) {
		byte[] textureBytes =  texture.EncodeToPNG();

		// The file goes under persistentDataPath; FileMode.Create overwrites any existing file
		// with that name.
		using (FileStream stream = File.Open(Application.persistentDataPath + "/" + fileName, FileMode.Create)) {
			using (BinaryWriter writer = new BinaryWriter(stream)) {
				writer.Write(textureBytes);
				stream.Close();
			}
		}
	}
	#endregion

	#region READ FILE TO TEXTURE
	/// <summary>
	/// Reads the file to texture.
	/// </summary>
	/// <returns>
	/// The file to texture.
	/// </returns>
	/// <param name='fileName'>
	/// File name.
	/// </param>
	public static Texture2D ReadFileToTexture(string fileName) {
		string path = Application.persistentDataPath + "/" + fileName;
		Texture2D textureProfile = null;
		// Returns null when the file is missing. The 2x2 size is a placeholder that LoadImage
		// replaces with the image's own size.
		if(File.Exists(path)) {
			textureProfile = new Texture2D(2, 2);
			textureProfile.LoadImage(File.ReadAllBytes(path));
		}
		return textureProfile;
	}
	#endregion
}
