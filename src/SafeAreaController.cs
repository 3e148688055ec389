/*
 * Runs once in Awake to fit the layout to tall screens. When the height is at least twice the
 * width, every CanvasScaler matches width. Then, by scene name, the intro root is scaled up, the
 * two select-scene warriors are repositioned, or, in the play scene, SetPlusPos sets bar offsets,
 * array scale and book sizes and raises _s8Plus on GameManager. Other scene names and shorter
 * screens are left untouched.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SafeAreaController : MonoBehaviour
{
    public CanvasScaler[] _cs;
    public GameManager _gameManager;
    public RectTransform _safeAreaList;
    public GameObject[] _warrior;
    Vector2 saAnchorMin;
    Vector2 saAnchorMax;
    public Transform _petPos;
    public Transform _arrayPos;
    public Transform _pocketPos;
    public Transform _pet4Pos;
    public RectTransform _introScale;
    public RectTransform _mainPanelPos;
    public RectTransform[] _bPos;
    public RectTransform[] _bookPos;
    /// <summary>
    /// Pixel rectangle consumed by UpdateSafeArea. With a 1125 × 2400 screen it yields anchors y
    /// from 102/2400 = 0.0425 to 2304/2400 = 0.96, and x from 0 to 1.
    /// </summary>
    public Rect safeArea = new Rect(0.0f, 102, 1125, 2202);
    private void Awake()
    {
        // Both sizes are ints, so the quotient is truncated, but the test still holds exactly when
        // height is at least twice width: 2160/1080 gives 2, while 2159/1080 gives 1.
        float whRate = Screen.height / Screen.width;
        if (whRate >= 2)
        {
            for(int i = 0; i < _cs.Length; i++)
            {
                // A value of 0 scales every canvas by width only, so on tall screens the extra
                // height becomes free space instead of shrinking the UI.
                _cs[i].matchWidthOrHeight = 0.0f;
            }

            switch (SceneManager.GetActiveScene().name)
            {
                case "Intro":
                    _introScale.localScale = new Vector2(1.25f, 1.25f); 
                    break;
                case "Select":
                    // The chained assignment gives both warriors the same scale and position,
                    // including a negative z scale.
                    _warrior[0].transform.localScale = _warrior[1].transform.localScale = new Vector3(1.0f, 1.0f, -1.0f);
                    _warrior[0].transform.position = _warrior[1].transform.position = new Vector3(0f, -2.9f, -1.0f);
                    break;
                case "Play":
                    SetPlusPos();
                    break;
            }
        }
    }

    void UpdateSafeArea(Rect safeArea, Vector2 screen)
    {
        // Dividing by the screen size turns pixel edges into 0 to 1 anchor fractions for
        // _safeAreaList.
        saAnchorMin.x = safeArea.x / screen.x;
        saAnchorMin.y = safeArea.y / screen.y;
        saAnchorMax.x = (safeArea.x + safeArea.width) / screen.x;
        saAnchorMax.y = (safeArea.y + safeArea.height) / screen.y;
        _safeAreaList.anchorMin = saAnchorMin;
        _safeAreaList.anchorMax = saAnchorMax;
    }

    void SetXPos()
    {
        //아이폰X 위치 조정
        _gameManager._iphoneX = true;
        // Besides layout, this writes shared GameManager state: _iphoneX, _PrefabNum and both
        // hammer x and y ranges.
        _gameManager._PrefabNum = 1;
        _petPos.position = new Vector2(0.5f, -0.5f); 
        _pet4Pos.position = new Vector3(-2.2f, 2.5f, -1.5f);
        _arrayPos.localScale = new Vector2(0.8f, 1);
        _pocketPos.transform.position = new Vector2(0.7f, 0);
        _mainPanelPos.anchoredPosition = new Vector2(0, 20.0f);
        // _bPos and _bookPos each need at least four entries.
        _bPos[0].offsetMin = new Vector2(0, -2050);
        _bPos[1].offsetMin = new Vector2(0, -1900);
        _bPos[2].offsetMin = new Vector2(0, -3500);
        _bPos[3].offsetMin = new Vector2(0, -2550);
        for (int i = 0; i < 4; i++)
        {
            _bookPos[i].sizeDelta = new Vector2(720, 1750);
        }
        _gameManager._makeHammerXpos[0] = -3.0f;
        _gameManager._makeHammerXpos[1] = 3.0f;
        _gameManager._makeHammerYpos[0] = 0;
        _gameManager._makeHammerYpos[1] = -6.0f;
    }

    void SetPlusPos()
    {
        //S8플러스 위치 조정
        _gameManager._s8Plus = true;
        // Uses the same bar and book targets as SetXPos with slightly different values, and leaves
        // pet, pocket, panel and hammer settings alone.
        _arrayPos.localScale = new Vector2(0.9f, 1);
        _bPos[0].offsetMin = new Vector2(0, -2000);
        _bPos[1].offsetMin = new Vector2(0, -1850);
        _bPos[2].offsetMin = new Vector2(0, -3450);
        _bPos[3].offsetMin = new Vector2(0, -2500);
        for (int i = 0; i < 4; i++)
        {
            _bookPos[i].sizeDelta = new Vector2(720, 1700);
        }

    }
}
