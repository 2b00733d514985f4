using Com.Mod.ThumbRun.UI.Popup;
using UnityEngine;

/// <summary>
/// 로비 화면 전용입니다. 뒤로 가기 버튼의 최상위 매니저.
/// 로비 화면에서 발생하는 뒤로 가기 버튼 관련 이벤트는 이 매니저에서 컨트롤 합니다.
/// </summary>
public class LobbyBackButtonManager : MonoBehaviour
{
    //
    // Lobby Popup
    //
    [SerializeField]
    private BasicPopup _exitPopup;

    // 로비 화면에서 현재 가장 위에 팝업이 어떤 팝업 인지 확인하는 곳
    private static BasicPopup _currentPopup;

    private void Awake()
    {

    }

    // Use this for initialization
    private void Start()
    {

    }


    void OnDestroy()
    {

    }

    void Update()
    {
        // Escape is also the Android back key in Unity. GetKeyUp fires once per release, so
        // holding the key does not repeat the action.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // 가장 위 팝업이 닫기 기능을 가지고 있을 경우에는 닫기 기능을 우선적으로 실행
            if (_currentPopup == null)
            {
                // 메인 화면에 응용 종료 팝업이 다른 팝업보다 가장 낮기 때문에 이벤트 우선순위를 가장 낮게 설정
                _exitPopup.Open();
                SetCurrentPopup(_exitPopup);
            }
            else if (_currentPopup.isCloseable)
            {
                _currentPopup.Close();
                SetCurrentPopup(null);
            }
        }
    }

    /// <summary>
    /// 필요한 팝업 클래스의 함수에서만 값을 바꿉니다. 그 이외에 곳에서는 값 바꾸지 마셈.
    /// </summary>
    public static void SetCurrentPopup(BasicPopup popup)
    {
        // All popups share this one static slot. The latest call wins and earlier popups are not
        // remembered.
        _currentPopup = popup;
    }
}
