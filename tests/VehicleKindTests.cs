using System.Linq;
using Host;
using RensaVex;
using UnityEngine;
using Xunit;
using static Tests.Harness;

namespace Tests
{
    /// <summary>The EVP car and the tank as car prefabs of a match, built here as a scene would hold them.</summary>
    public class VehicleKindTests
    {
        /// <summary>The car body with a Rigidbody and a body collider, as the host's match car has.</summary>
        static GameObject Body()
        {
            GameObject car = Scenes.CarBody(0);
            car.AddComponent<Rigidbody>().mass = 1500;
            var body = Build.Node("Collider", car.transform, Vector3.zero).AddComponent<BoxCollider>();
            body.center = new Vector3(0, -0.25f, 0);
            body.size = new Vector3(2, 1.5f, 3.6f);
            return car;
        }

        static Transform EvpCar()
        {
            GameObject car = Body();
            car.AddComponent<EVP.VehicleController>();
            car.AddComponent<EVP5Player>().playerSelectedIndicator = Object.FindObjectOfType<PlayerSelectedIndicator>();
            car.AddComponent<EVP5BallMagnet>();
            car.AddComponent<EVP5TargetChaser>().targetTransform = Build.Node("ballTarget", car.transform, new Vector3(0, 0, 4.3f)).transform;
            car.AddComponent<EVP5InputController>();
            return Engine.ToPrefab(car);
        }

        static Transform Tank()
        {
            GameObject tank = Body();
            tank.AddComponent<RTCTankController>();
            tank.AddComponent<RealisticTankControllerPlayer>().playerSelectedIndicator = Object.FindObjectOfType<PlayerSelectedIndicator>();
            tank.AddComponent<RealisticTankControllerBallMagnet>();
            tank.AddComponent<RealisticTankControllerTargetChaser>().targetTransform = Build.Node("ballTarget", tank.transform, new Vector3(0, 0, 4.3f)).transform;
            tank.AddComponent<RealisticTankControllerInputController>();
            Build.Node("turret", tank.transform, new Vector3(0, 1, 0)).AddComponent<RTCTankGunController>();
            return Engine.ToPrefab(tank);
        }

        static float ToBall(IPlayer p, GameController gc) => Vector3.Distance(p.getTransform().position, gc.ball.transform.position);

        /// <summary>
        /// Both teams of that kind: Team initializes them and the kickoff taker's magnet takes the
        /// ball; the opponent nearest the ball drives up to it; my selected car drives and turns on
        /// the gas and steer buttons, which reach the vehicle as its drive and steer inputs; the
        /// team's reset puts my cars back where they kicked off; an AI car brakes for a target
        /// ahead within its stop distance and reverses towards one behind it.
        /// </summary>
        static void PlayAMatchOf(System.Func<Transform> prefab, System.Type playerType, float stopAhead, System.Func<Transform, (float drive, float steer, float brake)> vehicleInputs)
        {
            Boot();
            GameController gc = MatchTests.StartMatch(4, 60, car: prefab);
            Team my = gc.myTeamAI.getTeam(), opp = gc.oppTeamAI.getTeam();
            Assert.All(my.players.Concat(opp.players), p => Assert.IsType(playerType, p));
            Assert.All(my.players, p => Assert.Same(my, p.getTeam()));
            Assert.All(opp.players, p => Assert.Same(opp, p.getTeam()));
            Vector3[] kickoff = my.players.Select(p => p.getTransform().position).ToArray();
            Vector3[] facing = my.players.Select(p => p.getTransform().forward).ToArray();
            IPlayer taker = my.getSelectedPlayer();
            // the gas slider pulled below its centre: no throttle for the kickoff taker
            Do("touch 1140 200");
            Do("release");

            IPlayer chaser = opp.players.OrderBy(p => ToBall(p, gc)).First();
            Assert.True(ToBall(chaser, gc) > 9);
            for (int i = 0; i < 250 && ToBall(chaser, gc) > 5; i++) Engine.Frame();
            Assert.True(ToBall(chaser, gc) <= 5);
            // the kickoff taker stands with the ball at its magnet point: the magnet has taken it
            Assert.True(taker.getBallMagnet().getBallMineStartTime() > 0);

            Do("GameUIController changeInputController 4");
            Do("InputControllerSteeringButtons forwardGasPressed");
            Do("InputControllerSteeringButtons steerRightPressed");
            Transform me = my.getSelectedPlayer().getTransform();
            Vector3 from = me.position, forward = me.forward;
            Engine.Run(1);
            Assert.Equal((1f, 1f), (vehicleInputs(me).drive, vehicleInputs(me).steer));
            Assert.True(Vector3.Dot(me.position - from, forward) > 3);
            Assert.True(Vector3.Cross(forward, me.forward).y > 0.3f);

            // the reset of a kickoff that follows no goal of ours
            my.resetPlayersToStartPositionWithPreviousGoalStatus(false);
            Assert.All(Enumerable.Range(0, my.players.Length), i =>
            {
                Assert.True(Vector3.Distance(kickoff[i], my.players[i].getTransform().position) < 0.3f);
                Assert.True(Vector3.Angle(facing[i], my.players[i].getTransform().forward) < 1);
            });

            // the opponents' AI set aside, so that the target stays where it is put
            gc.oppTeamAI.enabled = false;
            IPlayer ai = opp.players[1];
            Transform car = ai.getTransform();
            float brake = 0, drive = 0;
            for (int i = 0; i < 100 && brake < 1; i++) { ai.setTargetPosition(car.position + car.forward * stopAhead); Engine.Frame(); brake = vehicleInputs(car).brake; }
            Assert.Equal(1, brake);
            for (int i = 0; i < 400 && drive >= 0; i++) { ai.setTargetPosition(car.position - car.forward * 6); Engine.Frame(); drive = vehicleInputs(car).drive; }
            Assert.True(drive < 0);
        }

        [Fact]
        public void AnEvpCarTeamIsInitializedChasesDrivesOnItsInputsAndIsResetToKickoff()
        {
            PlayAMatchOf(EvpCar, typeof(EVP5Player), 4.3f, car => { var v = car.GetComponent<EVP.VehicleController>(); return (v.throttleInput, v.steerInput, v.brakeInput); });
        }

        [Fact]
        public void ATankTeamIsInitializedChasesDrivesOnItsInputsAndIsResetToKickoff()
        {
            PlayAMatchOf(Tank, typeof(RealisticTankControllerPlayer), 3, tank => { var t = tank.GetComponent<RTCTankController>(); return (t.gasInput, t.steerInput, t.brakeInput); });
        }
    }
}
