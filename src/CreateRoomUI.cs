/*
 * Collects room settings from a form and sends them with GameBackend.CreateRoomRequest: a name, a
 * private flag, a player count, a speaking time and a set of roles. Each click handler only
 * updates a field (playerNum, speakingTime, notPublic, job, chooseRoleNum). Nothing is sent until
 * the create button, which checks the name and checks the role count against the player count.
 * While its listeners are attached, the panel handles GameBackend.createRoomAnswerEvent and closes
 * itself when the answer's state is 0. ShowUI loads the panel through GUIManager and hands it the
 * MainUI in the load callback.
 */
using UnityEngine;
using UnityEngine.UI;
using CALVADOR;
using protocol.v2;
using System.Collections.Generic;

public class CreateRoomUI : UIBase
{
    private InputField Comp_InputRoomName;
    // 不公开选项
    private Transform Toggle_notPublic;
    // 神职人员数量选项
    private Transform Toggle_9;
    private Transform Toggle_12;
    private Transform Toggle_16;
    // 发言时间选项
    private Transform Toggle_90;
    private Transform Toggle_120;
    private Transform Toggle_200;
    // 神职选项
    private Transform Toggle_seer;
    private Transform Toggle_huntsman;
    private Transform Toggle_sorceress;
    private Transform Toggle_guard;
    private Transform Toggle_robber;
    private Transform Toggle_Mestizo;
    private Transform Toggle_idiot;

    private Transform Btn_create;
    private Transform Lbl_chooseRole;
    private Transform Btn_back;

    /// <summary>
    /// Roles picked so far, in click order. Each role appears at most once, because its handler
    /// removes it if present and adds it otherwise.
    /// </summary>
    private List<Job> job = new List<Job> { };
    /// <summary>
    /// Starts at 9, which OnBtn_create pairs with a requirement of 3 counted roles. Only
    /// OnToggle_9, OnToggle_12 and OnToggle_16 change it.
    /// </summary>
    private int playerNum = 9;
    /// <summary>
    /// Seconds value sent unchanged in the request. Its toggles set it to 90, 120 or 200.
    /// </summary>
    private int speakingTime = 90;
    /// <summary>
    /// Starts false and flips on every click of its toggle; it is not read from the toggle's own
    /// state.
    /// </summary>
    private bool notPublic;
    /// <summary>
    /// Counts only seer, hunter, sorceress, guard and idiot. The thief and hybrid toggles change
    /// job but not this count, so they add roles without affecting the role check.
    /// </summary>
    private int chooseRoleNum = 0;

    MainUI mainUI;

    void Awake()
    {
        Comp_InputRoomName = transform.Find("Comp_InputRoomName").GetOrAdd<InputField>();

        Toggle_notPublic = transform.Find("Comp_notPublic/Toggle_notPublic");

        Toggle_9 = transform.Find("Comp_playerNum/Toggle_9");
        Toggle_12 = transform.Find("Comp_playerNum/Toggle_12");
        Toggle_16 = transform.Find("Comp_playerNum/Toggle_16");

        Toggle_90 = transform.Find("Comp_speakingTime/Toggle_90");
        Toggle_120 = transform.Find("Comp_speakingTime/Toggle_120");
        Toggle_200 = transform.Find("Comp_speakingTime/Toggle_200");

        Toggle_seer = transform.Find("Comp_chooseRole/Toggle_seer");
        Toggle_huntsman = transform.Find("Comp_chooseRole/Toggle_huntsman");
        Toggle_sorceress = transform.Find("Comp_chooseRole/Toggle_sorceress");
        Toggle_guard = transform.Find("Comp_chooseRole/Toggle_guard");
        Toggle_robber = transform.Find("Comp_chooseRole/Toggle_robber");
        Toggle_Mestizo = transform.Find("Comp_chooseRole/Toggle_Mestizo");
        Toggle_idiot = transform.Find("Comp_chooseRole/Toggle_idiot");

        Btn_create = transform.Find("Btn_create");
        Lbl_chooseRole = transform.Find("Comp_chooseRole/Lbl_chooseRole");
        Btn_back = transform.Find("Btn_back");
    }

    protected override void InitUI()
    {

    }

    protected override void OnAddListener()
    {
        Toggle_notPublic.GetOrAdd<uEventListener>().PointerClicked += OnToggle_notPublic;
        Toggle_9.GetOrAdd<uEventListener>().PointerClicked += OnToggle_9;
        Toggle_12.GetOrAdd<uEventListener>().PointerClicked += OnToggle_12;
        Toggle_16.GetOrAdd<uEventListener>().PointerClicked += OnToggle_16;
        Toggle_90.GetOrAdd<uEventListener>().PointerClicked += OnToggle_90;
        Toggle_120.GetOrAdd<uEventListener>().PointerClicked += OnToggle_120;
        Toggle_200.GetOrAdd<uEventListener>().PointerClicked += OnToggle_200;
        Toggle_seer.GetOrAdd<uEventListener>().PointerClicked += OnToggle_seer;
        Toggle_huntsman.GetOrAdd<uEventListener>().PointerClicked += OnToggle_huntsman;
        Toggle_sorceress.GetOrAdd<uEventListener>().PointerClicked += OnToggle_sorceress;
        Toggle_guard.GetOrAdd<uEventListener>().PointerClicked += OnToggle_guard;
        Toggle_robber.GetOrAdd<uEventListener>().PointerClicked += OnToggle_robber;
        Toggle_Mestizo.GetOrAdd<uEventListener>().PointerClicked += OnToggle_Mestizo;
        Toggle_idiot.GetOrAdd<uEventListener>().PointerClicked += OnToggle_idiot;
        Btn_create.GetOrAdd<uEventListener>().PointerClicked += OnBtn_create;
        Btn_back.GetOrAdd<uEventListener>().PointerClicked += OnBtn_back;
        // Answers reach OnCreateRoomAnswer only while this subscription is in place, and
        // OnRemoveListener drops it.
        GameBackend.createRoomAnswerEvent += OnCreateRoomAnswer;
        
    }
    private void OnBtn_back(UnityEngine.EventSystems.PointerEventData obj)
    {
        Destroy(gameObject);
    }

    private void OnBtn_create(UnityEngine.EventSystems.PointerEventData obj)
    {
        // A null or empty name stops here with a 3-second prompt. A name made only of whitespace
        // passes this check.
        if (string.IsNullOrEmpty(Comp_InputRoomName.text))
        {
            MessageBox.Prompt(L10N.Localize("名字不能为空"), 3f);
            return;
        }

        // The required number of counted roles is 3 for 9 players, 4 for 12 and 5 for 16. For
        // example, 12 players with seer, hunter, guard and idiot gives chooseRoleNum 4 and passes,
        // and adding thief still leaves it at 4.
        if ((playerNum == 16 && chooseRoleNum != 5)
          || (playerNum == 12 && chooseRoleNum != 4)
          || (playerNum == 9 && chooseRoleNum != 3))
        {
            MessageBox.Prompt(L10N.Localize("选择神职数量不正确"), 3f);
            return;
        }

        // Job values are cast to their underlying ints in click order, so the list follows the
        // order of the user's picks.
        List<int> jobInt = new List<int>();
        for (int i = 0; i < job.Count; i++)
        {
            jobInt.Add((int) job[i]);
        }
        // The second argument is always an empty string and the mode is always DeFaultMode here.
        // Only the name, privacy, speaking time and roles come from the form.
        GameBackend.CreateRoomRequest(Comp_InputRoomName.text, string.Empty, notPublic, CreateTeamType.DeFaultMode, speakingTime, jobInt);
    }

    /// <summary>
    /// Each counted role handler changes membership and moves chooseRoleNum by one in step with it.
    /// This keeps the count equal to the number of counted roles in job.
    /// </summary>
    private void OnToggle_idiot(UnityEngine.EventSystems.PointerEventData obj)
    {
        if (job.Contains(Job.IDIOT))
        {
            job.Remove(Job.IDIOT);
            chooseRoleNum--;
        }
        else
        {
            job.Add(Job.IDIOT);
            chooseRoleNum++;
        }
    }

    /// <summary>
    /// Adds or removes HYBRID in job without touching chooseRoleNum.
    /// </summary>
    private void OnToggle_Mestizo(UnityEngine.EventSystems.PointerEventData obj)
    {
        if (job.Contains(Job.HYBRID))
        {
            job.Remove(Job.HYBRID);
        }
        else {
            job.Add(Job.HYBRID);
        }
    }

    /// <summary>
    /// Works like the hybrid handler, for THIEF: membership only, with no change to the count.
    /// </summary>
    private void OnToggle_robber(UnityEngine.EventSystems.PointerEventData obj)
    {
        if (job.Contains(Job.THIEF))
        {
            job.Remove(Job.THIEF);           
        }
        else
        {
            job.Add(Job.THIEF);           
        }
    }

    private void OnToggle_guard(UnityEngine.EventSystems.PointerEventData obj)
    {
        if (job.Contains(Job.GUARD))
        {
            job.Remove(Job.GUARD);
            chooseRoleNum--;
        }
        else
        {
            job.Add(Job.GUARD);
            chooseRoleNum++;
        }
    }

    private void OnToggle_sorceress(UnityEngine.EventSystems.PointerEventData obj)
    {
        if (job.Contains(Job.SORCERESS))
        {
            job.Remove(Job.SORCERESS);
            chooseRoleNum--;
        }
        else
        {
            job.Add(Job.SORCERESS);
            chooseRoleNum++;
        }
    }

    private void OnToggle_huntsman(UnityEngine.EventSystems.PointerEventData obj)
    {
        if (job.Contains(Job.HUNTER))
        {
            job.Remove(Job.HUNTER);
            chooseRoleNum--;
        }
        else
        {
            job.Add(Job.HUNTER);
            chooseRoleNum++;
        }
    }

    private void OnToggle_seer(UnityEngine.EventSystems.PointerEventData obj)
    {
        if (job.Contains(Job.SEER))
        {
            job.Remove(Job.SEER);
            chooseRoleNum--;
        }
        else
        {
            job.Add(Job.SEER);
            chooseRoleNum++;
        }
    }

    /// <summary>
    /// The last speaking-time toggle clicked sets the value; the toggle's on or off state is not
    /// read.
    /// </summary>
    private void OnToggle_200(UnityEngine.EventSystems.PointerEventData obj)
    {
        speakingTime = 200;
    }

    private void OnToggle_120(UnityEngine.EventSystems.PointerEventData obj)
    {
        speakingTime = 120;
    }

    private void OnToggle_90(UnityEngine.EventSystems.PointerEventData obj)
    {
        speakingTime = 90;
    }

    /// <summary>
    /// Changing the player count updates the hint but keeps the current role picks. Three roles
    /// that are valid for 9 players therefore fail the check after switching to 16.
    /// </summary>
    private void OnToggle_16(UnityEngine.EventSystems.PointerEventData obj)
    {
        playerNum = 16;
        Lbl_chooseRole.SetText(L10N.Localize("请选择5个神职"));
    }

    private void OnToggle_12(UnityEngine.EventSystems.PointerEventData obj)
    {
        playerNum = 12;
        Lbl_chooseRole.SetText(L10N.Localize("请选择4个神职"));
    }

    private void OnToggle_9(UnityEngine.EventSystems.PointerEventData obj)
    {
        playerNum = 9;
        Lbl_chooseRole.SetText(L10N.Localize("请选择3个神职"));
    }

    private void OnToggle_notPublic(UnityEngine.EventSystems.PointerEventData obj)
    {
        notPublic = !notPublic;
    }

    protected override void OnRemoveListener()
    {
        Toggle_notPublic.GetOrAdd<uEventListener>().PointerClicked -= OnToggle_notPublic;
        Toggle_9.GetOrAdd<uEventListener>().PointerClicked -= OnToggle_9;
        Toggle_12.GetOrAdd<uEventListener>().PointerClicked -= OnToggle_12;
        Toggle_16.GetOrAdd<uEventListener>().PointerClicked -= OnToggle_16;
        Toggle_90.GetOrAdd<uEventListener>().PointerClicked -= OnToggle_90;
        Toggle_120.GetOrAdd<uEventListener>().PointerClicked -= OnToggle_120;
        Toggle_200.GetOrAdd<uEventListener>().PointerClicked -= OnToggle_200;
        Toggle_seer.GetOrAdd<uEventListener>().PointerClicked -= OnToggle_seer;
        Toggle_huntsman.GetOrAdd<uEventListener>().PointerClicked -= OnToggle_huntsman;
        Toggle_sorceress.GetOrAdd<uEventListener>().PointerClicked -= OnToggle_sorceress;
        Toggle_guard.GetOrAdd<uEventListener>().PointerClicked -= OnToggle_guard;
        Toggle_robber.GetOrAdd<uEventListener>().PointerClicked -= OnToggle_robber;
        Toggle_Mestizo.GetOrAdd<uEventListener>().PointerClicked -= OnToggle_Mestizo;
        Toggle_idiot.GetOrAdd<uEventListener>().PointerClicked -= OnToggle_idiot;
        Btn_create.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_create;
        GameBackend.createRoomAnswerEvent -= OnCreateRoomAnswer;
    }

    /// <summary>
    /// State 0 closes the form, 1 keeps it open with no message, and 2 shows a prompt that the
    /// player is in a game. Any other value is ignored.
    /// </summary>
    private void OnCreateRoomAnswer(CreateRoomAnswer obj)
    {
        switch (obj.state)
        {
            case 0:
                Destroy(gameObject);
                break;
            case 1:
                break;
            case 2:
                MessageBox.Prompt(L10N.Localize("玩家正在游戏中"), 3f);
                break;
        }
    }

    public void SetData(MainUI _mainUI)
    {
        mainUI = _mainUI;
    }

    public static void ShowUI(MainUI mainUI)
    {
        // SetData runs in the load callback, so mainUI is set once the panel's script exists.
        GUIManager.Instance.LoadChildUI< CreateRoomUI>("CreateRoomUI", (script) =>
        {
            script.SetData(mainUI);
        });
    }
}
