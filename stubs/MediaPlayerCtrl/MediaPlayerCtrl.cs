// Stand-in for the EasyMovieTexture video player component (global MediaPlayerCtrl): plays nothing.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour { }
