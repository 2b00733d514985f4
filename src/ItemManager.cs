using Com.Mod.ThumbRun.Analytics.Application;
using Com.Mod.ThumbRun.CharacterManagement.Application;
using Com.Mod.ThumbRun.LuckyChance.Domain;
using UnityEngine;

/// <summary>
/// 전체 아이템을 가진 Class에서 개별 아이템 객체 생성을 제어한다.
/// 현재 아이템 보유 여부에 따라 개별 아이템 생성 여부를 결정한다.
/// </summary>
public class ItemManager : MonoBehaviour
{
    /// <summary>
    /// Both events pass an item id. ItemDestroyed passes the id held at that moment, which is
    /// already -1 after UseItem.
    /// </summary>
    public event ItemManagerEvent.ItemManagerEventHandler ItemGot;
    public event ItemManagerEvent.ItemManagerEventHandler ItemDestroyed;

    [SerializeField]
    private PlayerManager _playerManager;
    [SerializeField]
    private RaceParticipationManager _raceParticipationManager;

    /// <summary>
    /// 현재 아이템
    /// </summary>
    private IItem _currentItem;

    /// <summary>
    /// 현재 아이템 ID
    /// </summary>
    private int _currentItemID = -1;

    /// <summary>
    /// 추가된 미사일 비행 속도
    /// </summary>
    private float _missileAdditionalSpeed;

    private float _missileAdditionalPower;

    /// <summary>
    /// 추가된 폭탄 공격 범위
    /// </summary>
    private float _bombAdditionalAttackArea;

    private float _bombAdditionalPower;

    /// <summary>
    /// 추가된 보호막 지속 시간
    /// </summary>
    private float _shieldAdditionalActivationTime;

    /// <summary>
    /// 추가된 함정 크기
    /// </summary>
    private float _trapAdditionalSize;

    /// <summary>
    /// 추가된 함정 경보 시간
    /// </summary>
    private float _trapAdditionalPreTime;

    private float _trapAdditionalPower;

    /// <summary>
    /// 추가된 가속 지속 시간
    /// </summary>
    private float _boostAdditionalTime;
    /// <summary>
    /// Kept apart from _boostAdditionalTime because ids 0 and 1 are separate item types with
    /// separate bonuses.
    /// </summary>
    private float _boostSAdditionalTime;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 아이템 생성 요청
    /// </summary>
    public bool SetItem(IItem item)
    {

        // 이미 아이템을 소유한 상태에서는 아이템을 새로 생성하지 않는다.
        if (HasItem())
        {
            // Returning false tells the caller the item was refused. This method neither parents
            // nor destroys the refused object.
            return false;
        }

        // 아이템을 소유하지 않은 상태에서 아이템을 생성한다.
        if (!HasItem())
        {
            // 현재 아이템에 요청된 아이템 객체 저장
            _currentItem = item;
            // 현재 아이템 ID에 아이템 ID 저장
            _currentItemID = item.id;

            // 생성된 아이템 부모 설정 및 초기화
            GameObject itemGameObject = ((MonoBehaviour)item).gameObject;
            // Setting parent keeps the world transform, so local position and scale are reset
            // afterwards to sit the item on the racer.
            itemGameObject.transform.parent = _playerManager.transform;
            itemGameObject.transform.localPosition = Vector3.zero;
            itemGameObject.transform.localScale = Vector3.one;

            // 가속 아이템의 경우, 추가된 가속 지속 시간을 설정한다.
            if (item.id == 0)
            {
                // The id picks the cast, so an id 0 item that is not a Boost throws. Bonuses are
                // copied at pickup, so later setter calls do not change a held item. Id 2 and ids
                // above 6 get no bonus.
                Boost boost = (Boost)item;
                boost.SetBoostAdditionalTime(_boostAdditionalTime);
            }

            // 가속 아이템의 경우, 추가된 가속 지속 시간을 설정한다.
            else if (item.id == 1)
            {
                BoostS boostS = (BoostS)item;
                boostS.SetBoostAdditionalTime(_boostSAdditionalTime);
            }

            // 보호막 아이템의 경우, 추가된 보호막 지속 시간을 설정한다.
            else if (item.id == 3)
            {
                ShieldS shieldS = (ShieldS)item;
                shieldS.SetAdditionalShieldDuration(_shieldAdditionalActivationTime);
            }

            // 미사일 아이템의 경우, 추가된 미사일 비행 속도를 설정한다.
            else if (item.id == 4)
            {
                Missile missile = (Missile)item;
                missile.SetAdditionalSpeed(_missileAdditionalSpeed);
                missile.SetAdditionalPower(_missileAdditionalPower);
            }

            // 폭탄 아이템의 경우, 추가된 폭탄 공격 범위를 설정한다.
            else if (item.id == 5)
            {
                Bomb bomb = (Bomb)item;
                bomb.SetAdditionalAttackArea(_bombAdditionalAttackArea);
                bomb.SetAdditionalPower(_bombAdditionalPower);
            }

            // 함정 아이템의 경우, 추가된 크기, 경보 시간과 공격력을 설정한다.
            else if (item.id == 6)
            {
                Trap trap = (Trap)item;
                trap.SetAdditionalSize(_trapAdditionalSize);
                trap.SetAdditionalPreTime(_trapAdditionalPreTime);
                trap.SetAdditionalPower(_trapAdditionalPower);
            }

            // 아이템을 획득했음을 다른 이벤트가 재생성한다.
            if (ItemGot != null)
            {
                // Raised only after the item is parented and its bonuses are applied.
                ItemGot(item.id);
            }
        }

        return true;
    }

    /// <summary>
    /// 아이템 사용
    /// 현재 아이템에 Use 메시지 송신
    /// </summary>
    public void UseItem()
    {

        Debug.Log("----------!!!!!!!!!! user Item: swoon: " + _playerManager.IsSwoon());

        // Precondition: an item is held. With _currentItem null this throws.
        _currentItem.Use(_playerManager, _raceParticipationManager.GetReplayerList());

        // Clearing only the id makes HasItem false at once, so a new item can be taken.
        // _currentItem stays referenced until DestroyItem.
        _currentItemID = -1;
    }

    /// <summary>
    /// 아이템 파괴 요청
    /// </summary>
    public void DestroyItem()
    {
        // 아이템이 파괴됨을 다른 이벤트가 재생성한다.
        if (ItemDestroyed != null)
        {
            // Raised before the id is reset, so subscribers still see it unless UseItem ran first.
            ItemDestroyed(_currentItemID);
        }

        // 현재 아이템을 파괴한다.
        if (_currentItem != null)
        {
            Destroy(((MonoBehaviour)_currentItem).gameObject);
        }
        _currentItem = null;
        _currentItemID = -1;
    }

    /// <summary>
    /// 아이템 소지 여부 확인
    /// </summary>
    public bool HasItem()
    {
        // Holding is judged by the id alone, with -1 meaning none. _currentItem may still be set
        // after UseItem.
        return _currentItemID != -1;
    }

    /// <summary>
    /// 미사일 추가 속력 저장
    /// </summary>
    /// <param name="additionalSpeed">추가된 미사일 속력</param>
    public void SetMissileAdditionalSpeed(float additionalSpeed)
    {
        // The setters only store values. They take effect on the next SetItem.
        _missileAdditionalSpeed = additionalSpeed;
    }

    public void SetMissileAdditionalPower(float additionalPower)
    {
        _missileAdditionalPower = additionalPower;
    }

    /// <summary>
    /// 폭탄 추가 공격 반경 저장
    /// </summary>
    /// <param name="additionalAttackArea">추가된 폭탄 공격 범위</param>
    public void SetBombAdditionalAttackArea(float additionalAttackArea)
    {
        _bombAdditionalAttackArea = additionalAttackArea;
    }

    public void SetBombAdditionalPower(float additionalPower)
    {
        _bombAdditionalPower = additionalPower;
    }

    /// <summary>
    /// 보호막 추가 지속 시간 저장
    /// </summary>
    /// <param name="additionalActivationTime">추가된 보호막 지속 시간</param>
    public void SetShieldAdditionalActivationTime(float additionalActivationTime)
    {
        _shieldAdditionalActivationTime = additionalActivationTime;
    }

    /// <summary>
    /// 추가 함정 크기 저장
    /// </summary>
    /// <param name="additionalSize">추가된 함정 크기</param>
    public void SetTrapAdditionalSize(float additionalSize)
    {
        _trapAdditionalSize = additionalSize;
    }

    /// <summary>
    /// 추가 경보 시간 저장
    /// </summary>
    /// <param name="additionalPreTime">추가된 경보 시간</param>
    public void SetTrapAdditionalPreTime(float additionalPreTime)
    {
        _trapAdditionalPreTime = additionalPreTime;
    }

    public void SetTrapAdditionalPower(float additionalPower)
    {
        _trapAdditionalPower = additionalPower;
    }

    /// <summary>
    /// 추가 가속 시간 저장
    /// </summary>
    /// <param name="additionalTime">추가된 가속 지속 시간</param>
    public void SetBoostAdditionalTime(float additionalTime)
    {
        _boostAdditionalTime = additionalTime;
    }

    public void SetBoostSAdditionalTime(float additionalTime)
    {
        _boostSAdditionalTime = additionalTime;
    }
}
