/*
 * Builds the field of rival racers from recorded replay data and hands them out through the
 * Recruited event. Recruit first destroys any earlier replayers, then picks a source from
 * RaceModeInfo: bundled replay resources for tutorial, single and record mode and for users with
 * fewer than five participations on stages 0 and 1, otherwise a server match topped up with local
 * computer racers. Each source decodes the same short-array format into a ParticipantData, spawns
 * a replayer prefab beside this object and places it at the terrain's start point. Local sources
 * announce completion after a three-second delay, the server path as soon as its response is
 * processed.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using DG.Tweening;
using Com.Mod.Io;
using Com.Mod.ThumbRun.Analytics.Application;
using Com.Mod.ThumbRun.CharacterManagement.Application;
using Com.Mod.ThumbRun.Misc.Application;
using Com.Mod.ThumbRun.User.Application;

public class RaceParticipationManager : MonoBehaviour 
{
    public delegate void RaceParticipationEvent( IRaceParticipant player, List<IRaceParticipant> replayers );
    public event RaceParticipationEvent Recruited;
    [SerializeField] private PlayerManager _player;
    [SerializeField] private Shader _characterShader;
    [SerializeField] private CSVLoader _csvLoader;
    [SerializeField] private GameObject _replayerPrefab;
    [SerializeField] private TerrainManager _terrainManager;
    [SerializeField] private ServerMessenger _serverMessenger;
    [SerializeField] private DummyRacePlayDataCreator _dummyPlayerData;
    [SerializeField] private UserService _userService;
    private AnalyticsService _analyticsService;
    private CharacterManagementService _characterManagementService;
    /// <summary>
    /// _participantDataList and _replayerList grow in step as each racer is built, and
    /// ClearParticipants empties both.
    /// </summary>
    private List<ParticipantData> _participantDataList = new List<ParticipantData>();
    private List<IRaceParticipant> _replayerList = new List<IRaceParticipant>();
    private bool _isRecruied = false;
    private GameManager _gameManager;
    private StageData _stageData;
    /// <summary>
    /// Numbers replayers on the online path: fast, normal computer and server racers take IDs 1, 2,
    /// 3 and so on in creation order, while the tutorial and single paths use their loop index
    /// instead.
    /// </summary>
    private int _matchedPlayerCount = 0;
    /// <summary>
    /// Working copies of the pick pools; ClearParticipants sets them back to null so the next
    /// recruitment starts from a fresh copy.
    /// </summary>
    private List<int> _clonedCharacterIdList = null;
    private List<string> _clonedNicknameList = null;
    /// <summary>
    /// Replay file indexes for fast (0 to 5) and normal (0 to 4) computer racers; AddComPlayers
    /// indexes them by its loop counter, so one call can add at most six fast or five normal
    /// racers.
    /// </summary>
    private List<int> fastReplayDataId = new List<int>() { 0, 1, 2, 3, 4, 5 };
    private List<int> normalReplayDataId = new List<int>() { 0, 1, 2, 3, 4 };
    List<string> _tutorialNicknames = new List<string>() {"Com 1", "Com 2", "Com 3", "Com 4", "Com 5"};
    /// <summary>
    /// Set when a recruitment completes; ClearParticipants does not reset it, so once set it stays
    /// true for the life of this object.
    /// </summary>
    public bool isRecruited {
        get { return _isRecruied; }
    }



    /// <summary>
    /// The three services are found by tag, so objects tagged Analytics, GameManager and
    /// CharacterManagement must already exist in the scene.
    /// </summary>
    private void Awake(){
        _analyticsService = GameObject.FindGameObjectWithTag("Analytics").GetComponent<AnalyticsService>();
        _gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        _characterManagementService = GameObject.FindGameObjectWithTag("CharacterManagement").GetComponent<CharacterManagementService>();
    }


    private void Start(){
        // Counts one participation each time this component starts; IsBasicUser compares the
        // stored count with five.
        _analyticsService.AddParticipantCount(RaceModeInfo.entryIndex);
    }  


    private void Update () {}  

    
    private void OnDestroy(){}


    bool HasParticipant(){
        if(_replayerList.Count == 0){
            return false;
        }

        return true;
    }


    /// <summary>
    /// Each entry is cast to Replayer, so the list must hold only Replayer components; the tint
    /// material is destroyed along with the object because the single and online paths create one
    /// new Material per racer.
    /// </summary>
    void ClearParticipants(){
        foreach(Replayer replayer in _replayerList){
            Destroy(replayer.GetCharacter().tintMaterial);
            Destroy(replayer.gameObject);
        }
        _replayerList.Clear();
        _matchedPlayerCount = 0;

        _participantDataList.Clear();

        if(_clonedNicknameList != null){
            _clonedNicknameList.Clear();
        }
        _clonedNicknameList = null;

        if(_clonedCharacterIdList != null){
            _clonedCharacterIdList.Clear();
        }
        _clonedCharacterIdList = null;
    }


    /// <summary>
    /// Loads the five bundled replays ReplayData_&lt;stageId&gt;_0 to _4 and gives them fixed
    /// identities: nicknames Com 1 to Com 5, level 1, character ids 55 to 59 and country code 001,
    /// with no per-racer material.
    /// </summary>
    void RecruitTutorialPlayers ()
    {
        for (int i = 0; i < 5; i++)
        {
            Debug.Log ( "!!!!!!!!!! replay data path: ReplayData/ReplayData_" + RaceModeInfo.stageId + "_" + i );
            TextAsset dataText = Resources.Load ( "ReplayData/ReplayData_" + RaceModeInfo.stageId + "_" + i ) as TextAsset;

            // The Base64 text decodes to bytes that BlockCopy reinterprets as 16-bit shorts, two
            // bytes per value in the machine's byte order.
            byte[] dataBytes = Convert.FromBase64String ( dataText.text );
            short[] dataArray = new short[dataBytes.Length / 2];
            Buffer.BlockCopy ( dataBytes, 0, dataArray, 0, dataBytes.Length );
        
            // The stream holds three length-prefixed sections, state hashes, x positions and y
            // positions, each consumed from the front; for example [2, a, b, 1, c, 1, d] gives
            // hashes [a, b], x [c] and y [d].
            List<short> dataList = new List<short>( dataArray );
            short stateHashCount = dataList[0];
            dataList.RemoveAt(0);
            List<short> stateHashList = dataList.GetRange ( 0, stateHashCount );
            dataList.RemoveRange ( 0, stateHashCount );

            short xCount = dataList[0];
            dataList.RemoveAt(0);
            List<short> xList = dataList.GetRange ( 0, xCount );
            dataList.RemoveRange ( 0, xCount );

            short yCount = dataList[0];
            dataList.RemoveAt(0);
            List<short> yList = dataList.GetRange ( 0, yCount );
            dataList.RemoveRange ( 0, yCount );

            // Without trailing data the record stays 10; otherwise the next two shorts are its
            // whole and fractional parts, padded in front with zeros to two and three digits, so
            // [9, 45] becomes "09.045" and parses to 9.045.
            float record = 10f;
            if(dataList.Count > 0){
            
                List<short> recordList = dataList.GetRange(0, 2);
                dataList.RemoveRange(0, 2);

                Debug.Log ( "--------- recordList[0]: " + recordList[0] + " / recordList[1]: " + recordList[1] );

                string recordText = Norrivo.Utils.Format.ConvertDigit( recordList[0].ToString(), 2, "0", "front" )               
                                    + "."
                                    + Norrivo.Utils.Format.ConvertDigit( recordList[1].ToString(), 3, "0", "front" );
                // Invariant culture keeps the dot as the decimal separator whatever the device
                // locale is.
                record = float.Parse( recordText, System.Globalization.CultureInfo.InvariantCulture );
            }

            Debug.Log ( "----------------- record: " + record.ToString() );

            ParticipantData participantData = new ParticipantData(record);
            participantData.nickname = _tutorialNicknames[i];
            participantData.level = 1;
            participantData.characterId = 55 + i;
            participantData.stateHashList = DecompressHash(stateHashList);
            participantData.countryCode = "001";
            participantData.posXList = xList.ToArray();
            participantData.posYList = yList.ToArray();
            _participantDataList.Add(participantData);


            // Parenting to this object's parent makes each replayer a sibling of the manager,
            // placed at the parent's origin before PrepareForRace moves it.
            GameObject replayerObj = Instantiate( _replayerPrefab );
            replayerObj.transform.parent = this.transform.parent;
            replayerObj.transform.localPosition = Vector3.zero;
            _replayerList.Add(replayerObj.GetComponent<Replayer>());
            Replayer replayer = replayerObj.GetComponent<Replayer>();
            replayer.SetID( i + 1 );
            replayer.SetParticipantData(participantData);
            Vector3 startPoint = _terrainManager.GetTerrain().GetCheckPointManager().startPoint.transform.localPosition;
            // Every racer starts at the checkpoint manager's start point with z forced to 1.5.
            startPoint.z = 1.5f;
            replayer.PrepareForRace( startPoint );
        }        


        // Killing the pending call by this instance's id first means repeated recruits fire
        // OnRecruited once, three seconds after the last one.
        DOTween.Kill ( "Recruit." + GetInstanceID() );
        DOVirtual.DelayedCall( 3f, OnRecruited ).SetId("Recruit." + GetInstanceID());
    }


    /// <summary>
    /// Decodes the same five bundled replays as the tutorial path, but gives each racer a random
    /// nickname, a level of 1 to 3 (the int overload of Random.Range excludes its upper bound), a
    /// character for that level, a random country code and its own material.
    /// </summary>
    void RecruitSinglePlayers ()
    {
        for (int i = 0; i < 5; i++)
        {
            Debug.Log ( "!!!!!!!!!! replay data path: ReplayData/ReplayData_" + RaceModeInfo.stageId + "_" + i );
            TextAsset dataText = Resources.Load ( "ReplayData/ReplayData_" + RaceModeInfo.stageId + "_" + i ) as TextAsset;
            byte[] dataBytes = Convert.FromBase64String ( dataText.text );
            short[] dataArray = new short[dataBytes.Length / 2];
            Buffer.BlockCopy ( dataBytes, 0, dataArray, 0, dataBytes.Length );
        
            List<short> dataList = new List<short>( dataArray );

            short stateHashCount = dataList[0];
            dataList.RemoveAt(0);

            List<short> stateHashList = dataList.GetRange ( 0, stateHashCount );
            dataList.RemoveRange ( 0, stateHashCount );

            short xCount = dataList[0];
            dataList.RemoveAt(0);
            List<short> xList = dataList.GetRange ( 0, xCount );
            dataList.RemoveRange ( 0, xCount );

            short yCount = dataList[0];
            dataList.RemoveAt(0);
            List<short> yList = dataList.GetRange ( 0, yCount );
            dataList.RemoveRange ( 0, yCount );

            float record = 10f;
            if(dataList.Count > 0){
            
                List<short> recordList = dataList.GetRange(0, 2);
                dataList.RemoveRange(0, 2);
                string recordText = Norrivo.Utils.Format.ConvertDigit( recordList[0].ToString(), 2, "0", "front" )               
                                    + "."
                                    + Norrivo.Utils.Format.ConvertDigit( recordList[1].ToString(), 3, "0", "front" );
                record = float.Parse( recordText, System.Globalization.CultureInfo.InvariantCulture );
            }

            ParticipantData participantData = new ParticipantData(record);
            participantData.nickname = GetNickname();
            participantData.level = UnityEngine.Random.Range(1, 4);
            participantData.characterId = GetCharacterId(participantData.level);
            participantData.stateHashList = DecompressHash(stateHashList);
            participantData.countryCode = CountryCode.GetRandomCode();
            participantData.posXList = xList.ToArray();
            participantData.posYList = yList.ToArray();
            _participantDataList.Add(participantData);

            GameObject replayerObj = Instantiate( _replayerPrefab );
            replayerObj.transform.parent = this.transform.parent;
            replayerObj.transform.localPosition = Vector3.zero;
            _replayerList.Add(replayerObj.GetComponent<Replayer>());
            Replayer replayer = replayerObj.GetComponent<Replayer>();
            replayer.SetID( i + 1 );
            replayer.SetParticipantData(participantData);

            Character character = replayer.GetCharacter();
            // A new material from the serialized shader, with the character's texture and white
            // colour, is kept on tintMaterial so ClearParticipants can destroy it later.
            Material characterMaterial = new Material(_characterShader);
            characterMaterial.SetTexture("_Texture", character.tex);
            characterMaterial.SetColor("_Color", Color.white);
            character.tintMaterial = characterMaterial;
            character.GetComponent<SkinnedMeshRenderer>().material = characterMaterial;

            Vector3 startPoint = _terrainManager.GetTerrain().GetCheckPointManager().startPoint.transform.localPosition;
            startPoint.z = 1.5f;
            replayer.PrepareForRace( startPoint );
            
        }        


        DOTween.Kill ( "Recruit." + GetInstanceID() );
        DOVirtual.DelayedCall( 3f, OnRecruited ).SetId("Recruit." + GetInstanceID());
    }    


    /// <summary>
    /// Requests server replays under the key ReplayData_&lt;id&gt;_&lt;replayDataVer&gt;;
    /// recruitment continues in OnMatchFound when the response arrives.
    /// </summary>
    void RecruitMultiPlayers () 
    {
        StageData stageData = StageDataManager.instance.GetStageDataByID( RaceModeInfo.stageId );      

        // Removing the handler before adding it keeps a single subscription even if Recruit runs
        // again before a response arrives.
        _serverMessenger.Found -= OnMatchFound;
        _serverMessenger.Found += OnMatchFound;
        _serverMessenger.RequestMatchingData("ReplayData_" + stageData.id + "_" + stageData.replayDataVer,
                                            5);
    }


    void OnMatchFound(string wwwText) {
        // Unsubscribing first means each response is handled only once.
        _serverMessenger.Found -= OnMatchFound;
        JsonData jsonData = JsonMapper.ToObject(wwwText);
        int rankingCount = 0;
        int continueCount = _analyticsService.GetSuccessionRankingCount();
        double userGold = _userService.GetGoldAmount();

        // Fast computer racers depend on the user's gold and the analytics count of consecutive
        // ranked finishes: only gold above 1,100,000 sets rankingCount to 1 and adds one fast
        // racer, while in the two lower bands rankingCount stays 0 and AddComPlayers is called
        // with a count of 0.
        if(200000 < userGold && userGold <= 600000 && continueCount >= 3){
            Debug.Log ( "보유골드: " + userGold + " / 연속순위권: " + continueCount + " / 어려운상대 2명 추가" );
            rankingCount = 0;
            AddComPlayers( rankingCount, true );
        }else if(600000 < userGold && userGold <= 1100000 && continueCount >= 2){
            Debug.Log ( "보유골드: " + userGold + " / 연속순위권: " + continueCount + " / 어려운상대 3명 추가" );
            rankingCount = 0;
            AddComPlayers( rankingCount, true );
        }else if(1100000 < userGold){
            Debug.Log ( "보유골드: " + userGold + " / 연속순위권: " + continueCount + " / 어려운상대 3명 추가" );
            rankingCount = 1;
            AddComPlayers( rankingCount, true );
        }

        // The field is filled to five: with 3 server players and rankingCount 1, one normal
        // computer racer is added and all three server players are used; with 7 players and
        // rankingCount 0, value is 2 and only the first five are used; with exactly five, all are
        // used.
        int playerCount = jsonData["player"].Count;
        int comPlayerCount = 0;
        int matchedPlayerCount = 0;        
        if(playerCount + rankingCount < 5){
            comPlayerCount = 5 - (playerCount + rankingCount);
            matchedPlayerCount = playerCount;
            AddComPlayers( comPlayerCount );
        }else if(playerCount + rankingCount > 5){
            int value = (playerCount + rankingCount) - 5;
            matchedPlayerCount = playerCount - value;
        }else{
            matchedPlayerCount = playerCount;
        }

        Debug.Log ( "서버에서 가져온 플레이어: " + jsonData["player"].Count + "/ 사용한 서버 플레이어: " + matchedPlayerCount + " / 빠른 로컬 플레이어: " + rankingCount + " / 보통 로컬 플레이어: " + comPlayerCount );
        
        // Server racers are built after the computer racers, so their IDs continue from
        // _matchedPlayerCount.
        for (int i = 0; i < matchedPlayerCount; i++)
        {
            string value = "< Server Player >";

            JsonData currProfile = jsonData["player"][i];
            string dataText = currProfile["game_data"].ToString();
            byte[] dataBytes = System.Convert.FromBase64String ( dataText );
            short[] dataArray = new short[dataBytes.Length / 2];
            // Copying dataArray.Length * 2 bytes drops a trailing odd byte instead of running past
            // the short array.
            Buffer.BlockCopy ( dataBytes, 0, dataArray, 0, dataArray.Length * 2 );
        
            List<short> dataList = new List<short>( dataArray );
            List<short> stateHashList;
            List<short> xList;
            List<short> yList;
            // Each section is checked before use; an entry whose counts do not fit is skipped with
            // no replacement, so the field can end up with fewer than five racers.
            if(!TryReadSection(dataList, out stateHashList)
               || !TryReadSection(dataList, out xList)
               || !TryReadSection(dataList, out yList)){
                Debug.Log ( value + "\n skipped: malformed replay data" );
                continue;
            }

            // The record starts as the server's integer value in thousandths, so 12045 becomes
            // 12.045, and is replaced by the two trailing shorts when at least two remain.
            float record = int.Parse( currProfile["record"].ToString() ) / 1000f;
            if(dataList.Count >= 2){
                List<short> recordList = dataList.GetRange(0, 2);
                dataList.RemoveRange(0, 2);
                string recordText = Norrivo.Utils.Format.ConvertDigit( recordList[0].ToString(), 2, "0", "front" )               
                                    + "."
                                    + Norrivo.Utils.Format.ConvertDigit( recordList[1].ToString(), 3, "0", "front" );
                record = float.Parse( recordText, System.Globalization.CultureInfo.InvariantCulture );
            }

            ParticipantData participantData = new ParticipantData(record);
            // Level, nickname and country come from the server profile, but the character is
            // picked locally from that level.
            participantData.level = int.Parse( currProfile["level"].ToString() );
            participantData.nickname = currProfile["nickname"].ToString();
            participantData.characterId = GetCharacterId(participantData.level);
            participantData.stateHashList = DecompressHash(stateHashList);
            participantData.countryCode = currProfile["country"].ToString();
            participantData.posXList = xList.ToArray();
            participantData.posYList = yList.ToArray();
            _participantDataList.Add(participantData);

            value += "\n nickName: " + participantData.nickname;
            value += "\n record: " + record.ToString();

            GameObject replayerObj = Instantiate( _replayerPrefab );
            replayerObj.transform.parent = this.transform.parent;
            replayerObj.transform.localPosition = Vector3.zero;
            _replayerList.Add(replayerObj.GetComponent<Replayer>());
            Replayer replayer = replayerObj.GetComponent<Replayer>();
            replayer.SetID( _matchedPlayerCount + 1 );
            replayer.SetParticipantData(participantData);
            _matchedPlayerCount++;

            Character character = replayer.GetCharacter();
            Material characterMaterial = new Material(_characterShader);
            characterMaterial.SetTexture("_Texture", character.tex);
            characterMaterial.SetColor("_Color", Color.white);
            character.tintMaterial = characterMaterial;
            character.GetComponent<SkinnedMeshRenderer>().material = characterMaterial;

            Vector3 startPoint = _terrainManager.GetTerrain().GetCheckPointManager().startPoint.transform.localPosition;
            startPoint.z = 1.5f;
            replayer.PrepareForRace( startPoint );

            Debug.Log ( value );
        }

        // Unlike the local paths, completion is announced at once, with no delay.
        _isRecruied = true;
        if(Recruited != null){ Recruited( _player, _replayerList ); }
    }  



    /// <summary>
    /// Sorting with a comparer that answers 1 or -1 at random scrambles both id lists on each call,
    /// so the first comPlayerCount ids come out in a random-driven order; fast racers read
    /// FastReplayData files, normal ones ReplayData files.
    /// </summary>
    void AddComPlayers(int comPlayerCount, bool isFast = false){
        fastReplayDataId.Sort( (int a, int b) => { return 1 - 2 * UnityEngine.Random.Range(0, 2); });
        normalReplayDataId.Sort( (int a, int b) => { return 1 - 2 * UnityEngine.Random.Range(0, 2); });

        for (int i = 0; i < comPlayerCount; i++){
            string value = "";
            TextAsset dataText = null;
            if(isFast){
                dataText = Resources.Load ( "ReplayData/FastReplayData_" + RaceModeInfo.stageId + "_" + fastReplayDataId[i] ) as TextAsset;
                value += "< Fast Local Player / stageId: " + RaceModeInfo.stageId + " / replayDataId: " + fastReplayDataId[i] + " >";
            }else{
                dataText = Resources.Load ( "ReplayData/ReplayData_" + RaceModeInfo.stageId + "_" + normalReplayDataId[i] ) as TextAsset;
                value += "< Normal Local Player / stageId: " + RaceModeInfo.stageId + " / replayDataId: " + normalReplayDataId[i] + " >";
            }

            byte[] dataBytes = Convert.FromBase64String ( dataText.text );
            short[] dataArray = new short[dataBytes.Length / 2];
            Buffer.BlockCopy ( dataBytes, 0, dataArray, 0, dataBytes.Length );
        
            List<short> dataList = new List<short>( dataArray );
            short stateHashCount = dataList[0];
            dataList.RemoveAt(0);
            List<short> stateHashList = dataList.GetRange ( 0, stateHashCount );
            dataList.RemoveRange ( 0, stateHashCount );

            short xCount = dataList[0];
            dataList.RemoveAt(0);
            List<short> xList = dataList.GetRange ( 0, xCount );
            dataList.RemoveRange ( 0, xCount );

            short yCount = dataList[0];
            dataList.RemoveAt(0);
            List<short> yList = dataList.GetRange ( 0, yCount );
            dataList.RemoveRange ( 0, yCount );

            float record = 10f;
            if(dataList.Count > 0){
                List<short> recordList = dataList.GetRange(0, 2);
                dataList.RemoveRange(0, 2);
                string recordText = Norrivo.Utils.Format.ConvertDigit( recordList[0].ToString(), 2, "0", "front" )               
                                    + "."
                                    + Norrivo.Utils.Format.ConvertDigit( recordList[1].ToString(), 3, "0", "front" );
                record = float.Parse( recordText, System.Globalization.CultureInfo.InvariantCulture );
            }

            ParticipantData participantData = new ParticipantData(record);
            participantData.nickname = GetNickname();
            // The int overload of Random.Range(5, 51) yields levels 5 to 50.
            participantData.level = UnityEngine.Random.Range(5, 51);
            participantData.characterId = GetCharacterId(participantData.level);
            participantData.stateHashList = DecompressHash(stateHashList);
            participantData.countryCode = CountryCode.GetRandomCode();
            participantData.posXList = xList.ToArray();
            participantData.posYList = yList.ToArray();
            _participantDataList.Add(participantData);

            value += "\n nickName: " + participantData.nickname;
            value += "\n record: " + record.ToString();

            GameObject replayerObj = Instantiate( _replayerPrefab );
            replayerObj.transform.parent = this.transform.parent;
            replayerObj.transform.localPosition = Vector3.zero;
            _replayerList.Add(replayerObj.GetComponent<Replayer>());
            Replayer replayer = replayerObj.GetComponent<Replayer>();
            replayer.SetID( _matchedPlayerCount + 1 );
            replayer.SetParticipantData(participantData);
            _matchedPlayerCount++;

            Character character = replayer.GetCharacter();
            Material characterMaterial = new Material(_characterShader);
            characterMaterial.SetTexture("_Texture", character.tex);
            characterMaterial.SetColor("_Color", Color.white);
            character.tintMaterial = characterMaterial;
            character.GetComponent<SkinnedMeshRenderer>().material = characterMaterial;

            Vector3 startPoint = _terrainManager.GetTerrain().GetCheckPointManager().startPoint.transform.localPosition;
            startPoint.z = 1.5f;
            replayer.PrepareForRace( startPoint );

            Debug.Log ( value );
        }
    }


    int GetCharacterId(int level){
        // The id list for the level is fetched from the character service on every call, then
        // entries equal to the user's own character id are dropped before one is drawn.
        _clonedCharacterIdList = _characterManagementService.GetItemIdByLv(level);

        // Remove same charater id as user's one.
        for (int i = 0; i < _clonedCharacterIdList.Count; i++)
        {
            if(_userService.GetCharacterId() == _clonedCharacterIdList[i]){
                Debug.Log("Remove same charater id as user in replayer character list. Removed id: " + _clonedCharacterIdList[i]);
                _clonedCharacterIdList.RemoveAt(i);
            }    
        }

        // Random.Range(0, Count) excludes Count, so the index is valid whenever at least one id is
        // left.
        int randIndex = UnityEngine.Random.Range(0, _clonedCharacterIdList.Count);
        int characterId = _clonedCharacterIdList[randIndex];
        _clonedCharacterIdList.RemoveAt(randIndex);

        return characterId;
    }


    string GetNickname(){
        if(_clonedNicknameList == null){
            // GetRange(0, Count) copies the dummy nicknames on first use after a clear; each pick
            // is removed from the copy, so names do not repeat within one recruitment.
            _clonedNicknameList = _dummyPlayerData.GetNickname().GetRange(0, _dummyPlayerData.GetNickname().Count);
        }
        int randIndex = UnityEngine.Random.Range(0, _clonedNicknameList.Count);
        string nickName = _clonedNicknameList[randIndex];
        _clonedNicknameList.RemoveAt(randIndex);

        return nickName;
    }

    


    /// <summary>
    /// Reads one length-prefixed section like the local paths, but checks first: it fails on an
    /// empty list or a count below 0 or above the values after the prefix, leaving dataList
    /// untouched, so [3, a, b] fails while [2, a, b] yields [a, b] and leaves an empty list.
    /// </summary>
    bool TryReadSection(List<short> dataList, out List<short> section){
        section = null;
        if(dataList.Count == 0){
            return false;
        }
        int count = dataList[0];
        if(count < 0 || count > dataList.Count - 1){
            return false;
        }
        dataList.RemoveAt(0);
        section = dataList.GetRange ( 0, count );
        dataList.RemoveRange ( 0, count );
        return true;
    }


    // unzip
    short[] DecompressHash(List<short> hashList){
        // Run-length decoding: a non-negative value is kept and remembered, and a negative value
        // -n repeats the last kept value n times, so [4, -2, 7, -1] becomes [4, 4, 4, 7, 7]; a
        // leading negative repeats 0.
        List<short> resultList = new List<short>();
        short nearestHashValue = 0;

        for (int i = 0; i < hashList.Count; i++)
        {
            if( hashList[i] >= 0 ){
                nearestHashValue = hashList[i];
                resultList.Add( hashList[i] );
            }else{
                int value = -hashList[i];
                for (int j = 0; j < value; j++)
                {
                    resultList.Add( nearestHashValue );
                }
            }

        }

        return resultList.ToArray();
    }



    public void Recruit()
    {
        // Clearing first makes a repeated Recruit rebuild the field rather than add to it.
        if(HasParticipant()){
            ClearParticipants();
        }

        _stageData = StageDataManager.instance.GetStageDataByID( RaceModeInfo.stageId );

        // Record mode and single mode always use bundled data, tutorial data when the tutorial
        // flag is set; only the other cases reach the online logic below.
        if(_gameManager.isRecordMode || RaceModeInfo.raceMode == RaceMode.mode.SINGLE){
            if(RaceModeInfo.isTutorialMode){
                Debug.Log(">>>>>>>>>>>>> RaceParticipationManager - Tutorial Data");
                RecruitTutorialPlayers();
            }else{
                Debug.Log(">>>>>>>>>>>>> RaceParticipationManager - (Single) Local Data");
                RecruitSinglePlayers ();
            }
            return;
        }
        
        if ( IsBasicUser() )
        {
            // Basic users race bundled local data on stages "0" and "1" and a server match on any
            // other stage.
            if(RaceModeInfo.stageId == "0" || RaceModeInfo.stageId == "1"){
                Debug.Log(">>>>>>>>>>>>> RaceParticipationManager - (Basic) Local Data");
                RecruitSinglePlayers ();
            }else{
                Debug.Log(">>>>>>>>>>>>> RaceParticipationManager - Online Data");
                RecruitMultiPlayers ();
            }
            
        }
        else
        {
            Debug.Log(">>>>>>>>>>>>> RaceParticipationManager - Online Data");
            RecruitMultiPlayers ();
        }
        
    }


    bool IsBasicUser(){
        // A user counts as basic while analytics reports fewer than five participations.
        if(_analyticsService.GetParticipantCount() < 5){
            return true;
        }else{
            return false;
        }
    }


    /// <summary>
    /// Runs three seconds after a local recruitment; it passes the replayer list itself, not a
    /// copy, so a later ClearParticipants empties what listeners hold.
    /// </summary>
    void OnRecruited () {
        _isRecruied = true;
        if(Recruited != null){ Recruited( _player, _replayerList ); }
    }


    /// <summary>
    /// Returns the live list, which the next Recruit empties and refills.
    /// </summary>
    public List<IRaceParticipant> GetReplayerList () {
        return _replayerList;
    }


    /// <summary>
    /// Linear search by the ID set through SetID; every entry must be a MonoBehaviour carrying a
    /// Replayer, and null is returned when no ID matches.
    /// </summary>
    public Replayer GetReplayerByID(int id){
        for(int i=0; i < _replayerList.Count; i++){
            Replayer replayer = ((MonoBehaviour)_replayerList[i]).GetComponent<Replayer>();
            if(replayer.GetID() == id){
                return replayer;
            }
        }
        return null;
    }


    public PlayerManager GetPlayer(){
        return _player;
    }
}
