/*
 * Loads the selected field scene additively, then wires the scene's named landmarks into the ball,
 * both teams, the cameras and the selection indicator. Start begins the load and clears the
 * globals' levelLoaded flag. Each FixedUpdate then polls until Unity reports the load has finished
 * and runs the setup once. Every landmark is found by its GameObject name, so the field scene must
 * hold each of those names or the setup throws. The two teams get the same names with the own and
 * opponent sides swapped, so each team sees the field from its own end.
 */
using UnityEngine;

namespace RensaVex
{
	public class GameInitializer : MonoBehaviour {
	public Team myTeam;
	public Team oppTeam;

	public CameraManager cameraManager;
	public CameraControllerSideView cameraControllerSideView;
	public CameraControllerReplay cameraControllerReplay;

	public GameController gameController;

	public PlayerSelectedIndicator playerSelectedIndicator;

	/// <summary>
	/// Set true at the start of the one-time setup in initialize; while it is false, every
	/// FixedUpdate tries the setup again.
	/// </summary>
	public bool initialized;

	public Ball ball;

	/// <summary>
	/// Finds the GameController before the field exists and only starts the load; the wiring waits
	/// for FixedUpdate.
	/// </summary>
	void Start()
	{
		initialized = false;
		gameController = (GameController)FindObjectOfType(typeof(GameController));
		loadField();
	}

	/// <summary>
	/// Polls once per physics step until the additive load ends; after the setup has run, this does
	/// nothing.
	/// </summary>
	void FixedUpdate()
	{
		if(!initialized)
			initialize();
	}

	/// <summary>
	/// Mirrored name sets: for myTeam, myKale resolves "myKale" and opponentKale resolves
	/// "opponentKale", while for oppTeam the two are swapped; both teams share "ortaNokta".
	/// </summary>
	void initializeTeams()
	{
		setFieldObjectsOfTeam(myTeam,"myKale", "opponentKale","myKaleLeft","myKaleRight","ortaNokta","myLeftKornerPoint","myRightKornerPoint","oppLeftKornerPoint","oppRightKornerPoint");
		setFieldObjectsOfTeam(oppTeam,"opponentKale", "myKale","oppKaleLeft","oppKaleRight","ortaNokta","oppLeftKornerPoint","oppRightKornerPoint","myLeftKornerPoint","myRightKornerPoint");

		// The landmarks and football teams are assigned before each Team.initialize call runs.
		myTeam.footballTeam = RensaVexGameGlobals.getInstance().selectedMyFootballTeam; 
		oppTeam.footballTeam = RensaVexGameGlobals.getInstance().selectedOppFootballTeam; 

        myTeam.initialize();
        oppTeam.initialize();
    }

	/// <summary>
	/// Clears both ready flags before the load starts, so other code reading levelLoaded waits
	/// until initialize sets it again.
	/// </summary>
	void loadField()
	{
        RensaVexGameGlobals.getInstance().levelLoaded = false;
        initialized = false; //field is going to be loaded additively now...
		Application.LoadLevelAdditive(RensaVexGameGlobals.getInstance().selectedField.fieldScene);
	}

	void initialize()
	{
		// While the field scene is still loading, its named objects may not be found yet, so the
		// setup is put off to a later FixedUpdate.
		if(Application.isLoadingLevel)
			return;

		// Set before the steps run, so a step that throws is not tried again on later frames.
		initialized = true;

		// The ball and teams are wired before the cameras and canvas, and levelLoaded is only set
		// once every step has finished.
		initializeBall();
		initializeTeams();
		setCameraSideviewObjects();
		setCameraReplayObjects();

		gameController.loadCanvasScreen();

		initializePlayerSelectedIndicator();

        RensaVexGameGlobals.getInstance().levelLoaded = true;
    }

	/// <summary>
	/// Each string argument is a GameObject name; GameObject.Find returns null when no active
	/// object has that name, and reading .transform on it then throws a NullReferenceException.
	/// </summary>
	void setFieldObjectsOfTeam(Team team,string myKale, string opponentKale, string myKaleLeft, string myKaleRight, string ortaNokta, string myLeftKornerPoint, string myRightKornerPoint, string oppLeftKornerPoint, string oppRightKornerPoint)
	{
		team.myKale = GameObject.Find(myKale).transform;
		team.opponentKale = GameObject.Find(opponentKale).transform;
		team.myKaleLeft = GameObject.Find(myKaleLeft).transform;
		team.myKaleRight = GameObject.Find(myKaleRight).transform;
		team.ortaNokta = GameObject.Find(ortaNokta).transform;
		team.myLeftKornerPoint = GameObject.Find(myLeftKornerPoint).transform;
		team.myRightKornerPoint = GameObject.Find(myRightKornerPoint).transform;
		team.oppLeftKornerPoint = GameObject.Find(oppLeftKornerPoint).transform;
		team.oppRightKornerPoint = GameObject.Find(oppRightKornerPoint).transform;
	}

	void setCameraSideviewObjects()
	{
		cameraControllerSideView.ortaNokta = GameObject.Find("ortaNokta").transform;
		cameraControllerSideView.cameraEdgeX1 = GameObject.Find("cameraEdgeX1").transform;
		cameraControllerSideView.cameraEdgeX2 = GameObject.Find("cameraEdgeX2").transform;
		cameraControllerSideView.cameraEdgeZ1 = GameObject.Find("cameraEdgeZ1").transform;
		cameraControllerSideView.cameraEdgeZ2 = GameObject.Find("cameraEdgeZ2").transform;
		cameraControllerSideView.sideViewCameraPos = GameObject.Find("sideViewCameraPos").transform;
	}

	/// <summary>
	/// Assigns the side-view anchors and then eight replay camera positions, four (middle, behind
	/// the goal, left, right) for each goal.
	/// </summary>
	void setCameraReplayObjects()
	{
		cameraControllerSideView.ortaNokta = GameObject.Find("ortaNokta").transform;
		cameraControllerSideView.cameraEdgeX1 = GameObject.Find("cameraEdgeX1").transform;
		cameraControllerSideView.cameraEdgeX2 = GameObject.Find("cameraEdgeX2").transform;
		cameraControllerSideView.cameraEdgeZ1 = GameObject.Find("cameraEdgeZ1").transform;
		cameraControllerSideView.cameraEdgeZ2 = GameObject.Find("cameraEdgeZ2").transform;
		cameraControllerSideView.sideViewCameraPos = GameObject.Find("sideViewCameraPos").transform;

		cameraControllerReplay.oppKaleReplayCameraPosMiddle = GameObject.Find("oppKaleReplayCameraPosMiddle").transform;
		cameraControllerReplay.oppKaleReplayCameraPosBackGoal = GameObject.Find("oppKaleReplayCameraPosBackGoal").transform;
		cameraControllerReplay.oppKaleReplayCameraPosLeft = GameObject.Find("oppKaleReplayCameraPosLeft").transform;
		cameraControllerReplay.oppKaleReplayCameraPosRight = GameObject.Find("oppKaleReplayCameraPosRight").transform;
		cameraControllerReplay.myKaleReplayCameraPosMiddle = GameObject.Find("myKaleReplayCameraPosMiddle").transform;
		cameraControllerReplay.myKaleReplayCameraPosBackGoal = GameObject.Find("myKaleReplayCameraPosBackGoal").transform;
		cameraControllerReplay.myKaleReplayCameraPosLeft = GameObject.Find("myKaleReplayCameraPosLeft").transform;
		cameraControllerReplay.myKaleReplayCameraPosRight = GameObject.Find("myKaleReplayCameraPosRight").transform;
	}

	void initializeBall()
	{
		// The corner order is fixed: indices 0 and 1 are my side's left and right corners, and 2
		// and 3 are the opponent's.
		ball.corners = new Transform[4];

		ball.corners[0] = GameObject.Find("myLeftKornerPoint").transform;
		ball.corners[1] = GameObject.Find("myRightKornerPoint").transform;
		ball.corners[2] = GameObject.Find("oppLeftKornerPoint").transform;
		ball.corners[3] = GameObject.Find("oppRightKornerPoint").transform;

		// The centre point's transform serves as the ball's floor reference.
		ball.floor = GameObject.Find("ortaNokta").transform;

		// The ball starts at the position of the "ballStartPoint" object.
		ball.initializeBall(GameObject.Find("ballStartPoint").transform.position);

		// The physics material and the flat-field flag both come from the field chosen in the
		// globals.
		ball.setPhysicsMaterial(RensaVexGameGlobals.getInstance().selectedField.physicsMaterial, RensaVexGameGlobals.getInstance().selectedField.isFlatField);
	}

	void initializePlayerSelectedIndicator()
	{
		// The indicator gets the centre point and the same flat-field flag the ball uses.
		playerSelectedIndicator.init(GameObject.Find("ortaNokta").transform, RensaVexGameGlobals.getInstance().selectedField.isFlatField);
	}
}
}
