/*
 * Loads a GOLD parser table from StreamingAssets when enabled and logs the parse result of
 * textToParse.
 */
using UnityEngine;

public class ParserTester : MonoBehaviour {
  

  public static int A = 10;
  public static int B = 1;
  public static int C = 2;

  public string textToParse;

  /// <summary>
  /// Logs the path each time it is read.
  /// </summary>
  public string parserLoc {
    get {
      Debug.Log (Application.streamingAssetsPath + "/belrenex-bool-parser.cgt");
      return Application.streamingAssetsPath + "/belrenex-bool-parser.cgt";
    }
  }

  com.calitha.goldparser.MyParser boolParser;

  void OnEnable () {

    // Built once; later enables reuse it.
    if (boolParser == null) {
      boolParser = new com.calitha.goldparser.MyParser (parserLoc);
    }

    if (boolParser != null) {
      Debug.Log (boolParser.Parse (textToParse));
    }

  }

  void Start () {
    ParseMe ();
  }

  public void ParseMe () {


    com.calitha.goldparser.MyParser myParser = new com.calitha.goldparser.MyParser (parserLoc);


  }
}
