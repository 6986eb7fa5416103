/*
 * Builds a ranked list of up to 100 rows from a JSON friend list held in the code. Start picks the
 * parent container, falling back to this object, and then runs getFriends once. getFriends parses
 * the string with MiniJSON and clones the row template under the parent for each entry. It fills
 * in the rank number and name and alternates the row background sprite. Finally it asks the
 * parent's UIGrid to lay the rows out, so the list is built once per component instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingFriends : MonoBehaviour {

	/// <summary>
	/// Row template that is cloned for every entry. getFriends overwrites this field with each new
	/// clone, so after the loop it refers to the last row created, not the object set in the
	/// Inspector.
	/// </summary>
	public GameObject friendItem;
	/// <summary>
	/// Container that receives the rows. It must carry a UIGrid component: getFriends reads that
	/// component after adding the rows and throws a NullReferenceException without it.
	/// </summary>
	public GameObject parent;


	// Use this for initialization
	void Start () {
		// If parent is unassigned it falls back to this object, so the rows become this object's
		// own children and this object then needs the UIGrid.
		if (parent == null) {
			parent = this.gameObject;
		}

		// The whole list is built here, once; nothing calls getFriends again, so later changes to
		// the data are not shown.
		getFriends ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

  /// <summary>
  /// Calling this a second time would append another set of rows under the same parent, cloned from
  /// the last row created rather than from the original template.
  /// </summary>
  void getFriends() {
    
    // Fixed JSON text with a top-level "data" array whose elements each hold "id" and "name"
    // strings, plus a "paging" object that this method never reads.
    string result = "{\"data\":[{\"id\":\"100000000000001\",\"name\":\"Test User 1\"},{\"id\":\"100000000000002\",\"name\":\"Test User 2\"},{\"id\":\"100000000000003\",\"name\":\"Test User 3\"},{\"id\":\"100000000000004\",\"name\":\"Test User 4\"},{\"id\":\"100000000000005\",\"name\":\"Test User 5\"},{\"id\":\"100000000000006\",\"name\":\"Test User 6\"},{\"id\":\"100000000000007\",\"name\":\"Test User 7\"},{\"id\":\"100000000000008\",\"name\":\"Test User 8\"},{\"id\":\"100000000000009\",\"name\":\"Test User 9\"},{\"id\":\"100000000000010\",\"name\":\"Test User 10\"},{\"id\":\"100000000000011\",\"name\":\"Test User 11\"},{\"id\":\"100000000000012\",\"name\":\"Test User 12\"},{\"id\":\"100000000000013\",\"name\":\"Test User 13\"},{\"id\":\"100000000000014\",\"name\":\"Test User 14\"},{\"id\":\"100000000000015\",\"name\":\"Test User 15\"},{\"id\":\"100000000000016\",\"name\":\"Test User 16\"},{\"id\":\"100000000000017\",\"name\":\"Test User 17\"},{\"id\":\"100000000000018\",\"name\":\"Test User 18\"},{\"id\":\"100000000000019\",\"name\":\"Test User 19\"},{\"id\":\"100000000000020\",\"name\":\"Test User 20\"},{\"id\":\"100000000000021\",\"name\":\"Test User 21\"},{\"id\":\"100000000000022\",\"name\":\"Test User 22\"},{\"id\":\"100000000000023\",\"name\":\"Test User 23\"},{\"id\":\"100000000000024\",\"name\":\"Test User 24\"},{\"id\":\"100000000000025\",\"name\":\"Test User 25\"},{\"id\":\"100000000000026\",\"name\":\"Test User 26\"},{\"id\":\"100000000000027\",\"name\":\"Test User 27\"},{\"id\":\"100000000000028\",\"name\":\"Test User 28\"},{\"id\":\"100000000000029\",\"name\":\"Test User 29\"},{\"id\":\"100000000000030\",\"name\":\"Test User 30\"},{\"id\":\"100000000000031\",\"name\":\"Test User 31\"},{\"id\":\"100000000000032\",\"name\":\"Test User 32\"},{\"id\":\"100000000000033\",\"name\":\"Test User 33\"},{\"id\":\"100000000000034\",\"name\":\"Test User 34\"},{\"id\":\"100000000000035\",\"name\":\"Test User 35\"},{\"id\":\"100000000000036\",\"name\":\"Test User 36\"},{\"id\":\"100000000000037\",\"name\":\"Test User 37\"},{\"id\":\"100000000000038\",\"name\":\"Test User 38\"},{\"id\":\"100000000000039\",\"name\":\"Test User 39\"},{\"id\":\"100000000000040\",\"name\":\"Test User 40\"},{\"id\":\"100000000000041\",\"name\":\"Test User 41\"},{\"id\":\"100000000000042\",\"name\":\"Test User 42\"},{\"id\":\"100000000000043\",\"name\":\"Test User 43\"},{\"id\":\"100000000000044\",\"name\":\"Test User 44\"},{\"id\":\"100000000000045\",\"name\":\"Test User 45\"},{\"id\":\"100000000000046\",\"name\":\"Test User 46\"},{\"id\":\"100000000000047\",\"name\":\"Test User 47\"},{\"id\":\"100000000000048\",\"name\":\"Test User 48\"},{\"id\":\"100000000000049\",\"name\":\"Test User 49\"},{\"id\":\"100000000000050\",\"name\":\"Test User 50\"},{\"id\":\"100000000000051\",\"name\":\"Test User 51\"},{\"id\":\"100000000000052\",\"name\":\"Test User 52\"},{\"id\":\"100000000000053\",\"name\":\"Test User 53\"},{\"id\":\"100000000000054\",\"name\":\"Test User 54\"},{\"id\":\"100000000000055\",\"name\":\"Test User 55\"},{\"id\":\"100000000000056\",\"name\":\"Test User 56\"},{\"id\":\"100000000000057\",\"name\":\"Test User 57\"},{\"id\":\"100000000000058\",\"name\":\"Test User 58\"},{\"id\":\"100000000000059\",\"name\":\"Test User 59\"},{\"id\":\"100000000000060\",\"name\":\"Test User 60\"},{\"id\":\"100000000000061\",\"name\":\"Test User 61\"},{\"id\":\"100000000000062\",\"name\":\"Test User 62\"},{\"id\":\"100000000000063\",\"name\":\"Test User 63\"},{\"id\":\"100000000000064\",\"name\":\"Test User 64\"},{\"id\":\"100000000000065\",\"name\":\"Test User 65\"},{\"id\":\"100000000000066\",\"name\":\"Test User 66\"},{\"id\":\"100000000000067\",\"name\":\"Test User 67\"},{\"id\":\"100000000000068\",\"name\":\"Test User 68\"},{\"id\":\"100000000000069\",\"name\":\"Test User 69\"},{\"id\":\"100000000000070\",\"name\":\"Test User 70\"},{\"id\":\"100000000000071\",\"name\":\"Test User 71\"},{\"id\":\"100000000000072\",\"name\":\"Test User 72\"},{\"id\":\"100000000000073\",\"name\":\"Test User 73\"},{\"id\":\"100000000000074\",\"name\":\"Test User 74\"},{\"id\":\"100000000000075\",\"name\":\"Test User 75\"},{\"id\":\"100000000000076\",\"name\":\"Test User 76\"},{\"id\":\"100000000000077\",\"name\":\"Test User 77\"},{\"id\":\"100000000000078\",\"name\":\"Test User 78\"},{\"id\":\"100000000000079\",\"name\":\"Test User 79\"},{\"id\":\"100000000000080\",\"name\":\"Test User 80\"},{\"id\":\"100000000000081\",\"name\":\"Test User 81\"},{\"id\":\"100000000000082\",\"name\":\"Test User 82\"},{\"id\":\"100000000000083\",\"name\":\"Test User 83\"},{\"id\":\"100000000000084\",\"name\":\"Test User 84\"},{\"id\":\"100000000000085\",\"name\":\"Test User 85\"},{\"id\":\"100000000000086\",\"name\":\"Test User 86\"},{\"id\":\"100000000000087\",\"name\":\"Test User 87\"},{\"id\":\"100000000000088\",\"name\":\"Test User 88\"},{\"id\":\"100000000000089\",\"name\":\"Test User 89\"},{\"id\":\"100000000000090\",\"name\":\"Test User 90\"},{\"id\":\"100000000000091\",\"name\":\"Test User 91\"},{\"id\":\"100000000000092\",\"name\":\"Test User 92\"},{\"id\":\"100000000000093\",\"name\":\"Test User 93\"},{\"id\":\"100000000000094\",\"name\":\"Test User 94\"},{\"id\":\"100000000000095\",\"name\":\"Test User 95\"},{\"id\":\"100000000000096\",\"name\":\"Test User 96\"},{\"id\":\"100000000000097\",\"name\":\"Test User 97\"},{\"id\":\"100000000000098\",\"name\":\"Test User 98\"},{\"id\":\"100000000000099\",\"name\":\"Test User 99\"},{\"id\":\"100000000000100\",\"name\":\"Test User 100\"},{\"id\":\"100000000000101\",\"name\":\"Test User 101\"},{\"id\":\"100000000000102\",\"name\":\"Test User 102\"},{\"id\":\"100000000000103\",\"name\":\"Test User 103\"},{\"id\":\"100000000000104\",\"name\":\"Test User 104\"},{\"id\":\"100000000000105\",\"name\":\"Test User 105\"},{\"id\":\"100000000000106\",\"name\":\"Test User 106\"},{\"id\":\"100000000000107\",\"name\":\"Test User 107\"},{\"id\":\"100000000000108\",\"name\":\"Test User 108\"},{\"id\":\"100000000000109\",\"name\":\"Test User 109\"},{\"id\":\"100000000000110\",\"name\":\"Test User 110\"},{\"id\":\"100000000000111\",\"name\":\"Test User 111\"},{\"id\":\"100000000000112\",\"name\":\"Test User 112\"},{\"id\":\"100000000000113\",\"name\":\"Test User 113\"},{\"id\":\"100000000000114\",\"name\":\"Test User 114\"},{\"id\":\"100000000000115\",\"name\":\"Test User 115\"},{\"id\":\"100000000000116\",\"name\":\"Test User 116\"},{\"id\":\"100000000000117\",\"name\":\"Test User 117\"},{\"id\":\"100000000000118\",\"name\":\"Test User 118\"},{\"id\":\"100000000000119\",\"name\":\"Test User 119\"},{\"id\":\"100000000000120\",\"name\":\"Test User 120\"},{\"id\":\"100000000000121\",\"name\":\"Test User 121\"},{\"id\":\"100000000000122\",\"name\":\"Test User 122\"},{\"id\":\"100000000000123\",\"name\":\"Test User 123\"},{\"id\":\"100000000000124\",\"name\":\"Test User 124\"},{\"id\":\"100000000000125\",\"name\":\"Test User 125\"},{\"id\":\"100000000000126\",\"name\":\"Test User 126\"},{\"id\":\"100000000000127\",\"name\":\"Test User 127\"},{\"id\":\"100000000000128\",\"name\":\"Test User 128\"},{\"id\":\"100000000000129\",\"name\":\"Test User 129\"},{\"id\":\"100000000000130\",\"name\":\"Test User 130\"},{\"id\":\"100000000000131\",\"name\":\"Test User 131\"},{\"id\":\"100000000000132\",\"name\":\"Test User 132\"},{\"id\":\"100000000000133\",\"name\":\"Test User 133\"},{\"id\":\"100000000000134\",\"name\":\"Test User 134\"},{\"id\":\"100000000000135\",\"name\":\"Test User 135\"},{\"id\":\"100000000000136\",\"name\":\"Test User 136\"},{\"id\":\"100000000000137\",\"name\":\"Test User 137\"},{\"id\":\"100000000000138\",\"name\":\"Test User 138\"},{\"id\":\"100000000000139\",\"name\":\"Test User 139\"},{\"id\":\"100000000000140\",\"name\":\"Test User 140\"},{\"id\":\"100000000000141\",\"name\":\"Test User 141\"},{\"id\":\"100000000000142\",\"name\":\"Test User 142\"},{\"id\":\"100000000000143\",\"name\":\"Test User 143\"},{\"id\":\"100000000000144\",\"name\":\"Test User 144\"},{\"id\":\"100000000000145\",\"name\":\"Test User 145\"},{\"id\":\"100000000000146\",\"name\":\"Test User 146\"},{\"id\":\"100000000000147\",\"name\":\"Test User 147\"},{\"id\":\"100000000000148\",\"name\":\"Test User 148\"},{\"id\":\"100000000000149\",\"name\":\"Test User 149\"},{\"id\":\"100000000000150\",\"name\":\"Test User 150\"},{\"id\":\"100000000000151\",\"name\":\"Test User 151\"},{\"id\":\"100000000000152\",\"name\":\"Test User 152\"}],\"paging\":{\"next\":\"https://graph.facebook.com/100000000000000/friends?fields=id,name&access_token=ACCESS_TOKEN_PLACEHOLDER&limit=5000&offset=5000&__after_id=100000000000152\"}}";

    // MiniJSON turns JSON objects into Dictionary<string, object> and arrays into List<object>,
    // and the casts below rely on that. The "as" cast gives null if the top level is not an
    // object.
    Dictionary<string, object> dict = Facebook.MiniJSON.Json.Deserialize(result) as Dictionary<string, object>;
    object items;
    // Without a "data" key no rows are added and the grid is not told to reposition.
    if (dict.TryGetValue("data", out items)) {

      // Direct cast: if "data" is anything other than a JSON array, this throws an
      // InvalidCastException.
      List<System.Object> ListItens = (List<System.Object>)(items);

      // The i <= 99 bound caps the list at 100 rows (indices 0 through 99). A shorter array ends
      // the loop at its Count, and an empty one adds nothing.
      for (int i = 0; i < ListItens.Count && i <= 99; i++)
      {
        // Each array element must be a JSON object, or this cast throws.
        Dictionary<string, object> item = (Dictionary<string, object>)(ListItens[i]);
        // NGUITools.AddChild instantiates the given object under parent and returns the copy. The
        // result is written back into friendItem, so the first row is cloned from the Inspector
        // template and each later row is cloned from the row made just before it. Each copy
        // carries over that row's labels and sprite until they are overwritten below.
        friendItem = NGUITools.AddChild(parent, friendItem);

        // The rank shown is the one-based index: i = 0 displays "1" and i = 99 displays "100". The
        // child names passed to Find must match the row hierarchy exactly; otherwise Find returns
        // null and GetComponent throws.
        friendItem.transform.Find("Label (Position)").GetComponent<UILabel>().text = "" + (i+1);
        // A "name" value that is not a string gives null here, so the label text is set to null.
        friendItem.transform.Find("Label (Name player)").GetComponent<UILabel>().text = item["name"] as string;

        // Backgrounds alternate by index parity: i = 0 (rank 1) gets the dark sprite, i = 1 (rank
        // 2) the medium one, and i = 2 the dark one again. Both branches target the same child
        // object and change only its spriteName.
        if (i % 2 == 0) {
          friendItem.transform.Find("Sprite (square-dark-green)").GetComponent<UISprite>().spriteName = "square-dark-green";
        } else {
          friendItem.transform.Find("Sprite (square-dark-green)").GetComponent<UISprite>().spriteName = "square-medium-green";
        }
      }

      // Setting repositionNow makes UIGrid arrange its children on its next update, placing the
      // rows added above in order. Without this line the new rows keep the positions they were
      // spawned at.
      parent.GetComponent<UIGrid>().repositionNow = true;
    }
  }
}
