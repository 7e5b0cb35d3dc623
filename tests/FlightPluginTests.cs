/*
 * Drives the flight plug-in through the host stubs. Parts are built in code and their modules are
 * woken and started by hand. Each GUI frame is one RenderingManager.DrawFrame: clicks are queued
 * in GUILayout.Clicks and the drawn text is read back from GUILayout.Lines. Brake tests set
 * throttle, yaw, held keys and vessel motion directly and run one OnFixedUpdate per step. The
 * extern alias keeps the plug-in's Engineer class apart from this assembly's Engineer namespace.
 */
extern alias Flight;
using System;
using System.Collections.Generic;
using System.Linq;
using Flight::UnityEngine;
using Xunit;
using AdvancedBrakes = Flight::AdvancedBrakes;
using BaseEventData = Flight::BaseEventData;
using ConsultantManager = Flight::ConsultantManager;
using EngineerPart = Flight::Engineer;
using FlightCtrlState = Flight::FlightCtrlState;
using FlightInputHandler = Flight::FlightInputHandler;
using FuelTank = Flight::FuelTank;
using LandingGear = Flight::LandingGear;
using LiquidEngine = Flight::LiquidEngine;
using Part = Flight::Part;
using PartModule = Flight::PartModule;
using RenderingManager = Flight::RenderingManager;
using ShipData = Flight::ShipData;
using SolidRocket = Flight::SolidRocket;
using SOLTERELAdvancedLogic = Flight::SOLTERELAdvancedLogic;
using SOLTERELBasicLogic = Flight::SOLTERELBasicLogic;
using SOLTERELConsultant = Flight::SOLTERELConsultant;
using SOLTERELController = Flight::SOLTERELController;
using Vessel = Flight::Vessel;

namespace Engineer.Tests
{
    /// <summary>The flight-game plug-in's modules, run in the stand-in host (stubs/FlightHost).</summary>
    public class FlightPluginTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so this clears the static state one test
        /// could leave for the next. GUILayout.Lines is cleared by Frame instead.
        /// </summary>
        public FlightPluginTests()
        {
            SOLTERELController.activeEngineer = null;
            RenderingManager.PostDrawQueue.Clear();
            GUILayout.Clicks.Clear();
            Input.Held.Clear();
            FlightInputHandler.state = new FlightCtrlState();
        }

        /// <summary>An engineer part with the controller and both consultants, awake, on <paramref name="root"/>.</summary>
        static EngineerPart AddEngineer(Part root)
        {
            EngineerPart e = root.AddChild(new EngineerPart { mass = 0.1f, partInfo = { cost = 300 } });
            e.AddModule<SOLTERELController>();
            e.AddModule<SOLTERELBasicLogic>();
            e.AddModule<SOLTERELAdvancedLogic>();
            // Only OnAwake runs here; OnStart is left to StartInEditor so a test chooses when each
            // engineer starts.
            e.Modules.ForEach(m => m.OnAwake());
            return e;
        }

        static void StartInEditor(Part p)
        {
            p.Modules.ForEach(m => m.OnStart(PartModule.StartState.Editor));
        }

        /// <summary>
        /// Clicks are queued before drawing so this one frame uses them. The result is a copy
        /// holding only this frame's lines.
        /// </summary>
        static List<string> Frame(params string[] clicks)
        {
            GUILayout.Clicks.AddRange(clicks);
            GUILayout.Lines.Clear();
            RenderingManager.DrawFrame();
            return new List<string>(GUILayout.Lines);
        }

        static AdvancedBrakes Gear(float low = 1.25f, float high = 4)
        {
            // Torque 10 is the stock value the asserts compare against. The tolerances are set
            // before OnStart runs.
            LandingGear g = new LandingGear { BrakeTorque = 10, orgPos = new Vector3(1, 0, 0), vessel = new Vessel() };
            AdvancedBrakes b = g.AddModule<AdvancedBrakes>();
            b.lowTolerance = low;
            b.highTolerance = high;
            b.OnStart(PartModule.StartState.Landed);
            return b;
        }

        [Fact]
        public void StatisticsWindowShowsStagesListsConsultantsAndShowsAdvancedStats()
        {
            Part pod = new Part { mass = 1, partInfo = { cost = 100 } };
            EngineerPart engineer = AddEngineer(pod);
            Part tank = pod.AddChild(new FuelTank { inverseStage = 1, mass = 4.5f, dryMass = 0.5f, fuel = 800, partInfo = { cost = 50 } });
            tank.AddChild(new LiquidEngine { inverseStage = 1, mass = 1.5f, maxThrust = 200, fuelConsumption = 8, partInfo = { cost = 80 } });
            StartInEditor(engineer);
            engineer.onBackup();

            // The engineer part is not counted: 3 parts, stage 0 cost 100 and mass 1. Stage 1 adds
            // 50 + 80 = 130 for a running 230, and 4.5 + 1.5 = 6 for a running 7.
            List<string> basic = Frame();
            Assert.Equal(new[] { "Cost", "100/100", "130/230", "Mass", "1 / 1", "6 / 7" },
                basic.SkipWhile(l => l != "Cost").Take(6));
            Assert.Equal(3, engineer.Modules.OfType<SOLTERELController>().Single().ship.TotalParts);
            // The consultants appear in the order they registered.
            Assert.Equal(new[] { "Consultants", "[SOLTEREL Basic Stats]", "[SOLTEREL Advanced Stats]" },
                Frame("List").Skip(2));
            // This frame only takes the click; the next one draws the advanced statistics.
            Frame("SOLTEREL Advanced Stats");
            // Stage 1: 200 / 7 / 9.8068; exhaust velocity 200 / (8 * 4/800) = 5000, 5000 * ln(7/3).
            Assert.Equal(new[] { "Kerbin", "2.91", "Mun", "17.55", "Minmus", "36.4", "Isp", "509.9", "Delta-V", "4236.5" },
                Frame().SkipWhile(l => l != "Kerbin"));
        }

        [Fact]
        public void BrakesHoldReleaseReapplyAssistAndToggle()
        {
            AdvancedBrakes b = Gear();
            LandingGear g = (LandingGear)b.part;
            // At throttle 0 just after start, the parking brake holds the full stock torque.
            b.OnFixedUpdate();
            Assert.Equal(10, g.wheelCollider.brakeTorque);
            FlightInputHandler.state.mainThrottle = 0.5f;
            b.OnFixedUpdate();
            Assert.Equal(0, g.wheelCollider.brakeTorque);
            Assert.True(b.Events["parkOn"].active && !b.Events["parkOff"].active);
            FlightInputHandler.state.mainThrottle = 0;
            // Either Alt key with B reapplies the parking brake; the example uses the left one.
            Input.Held.UnionWith(new[] { KeyCode.RightAlt, KeyCode.B });
            b.OnFixedUpdate();
            Assert.True(b.parking);
            Assert.Equal(10, g.wheelCollider.brakeTorque);

            Input.Held.Clear();
            g.SendEvent("parkOff");
            g.vessel.srf_velocity = new Vector3(5, 0, 0);
            FlightInputHandler.state.yaw = 0.5f;
            b.OnFixedUpdate();
            // With the gear at x = 1 turning right at 5 m/s, taxi assist brakes this wheel fully
            // even though the parking brake is off.
            Assert.Equal(10, g.wheelCollider.brakeTorque);

            g.SendEvent("absDisable");
            // Turning ABS off also hides both taxi-assist entries.
            Assert.Equal(new[] { "Enable ABS", "Enable P-Brake" }, b.Events.Where(e => e.active).Select(e => e.guiName));
            g.SendEvent("absEnable");
            g.SendEvent("taxiOff");
            Assert.Equal(new[] { "Disable ABS", "Enable P-Brake", "Enable Taxi Assist" }, b.Events.Where(e => e.active).Select(e => e.guiName));

            // On a part that is not landing gear, every menu entry stays inactive.
            AdvancedBrakes onPod = new Part().AddModule<AdvancedBrakes>();
            onPod.OnStart(PartModule.StartState.Landed);
            Assert.DoesNotContain(onPod.Events, e => e.active);
        }

        [Fact]
        public void StageTotalsRunUpwardFromStageZeroAndClearToNoStages()
        {
            ShipData s = new ShipData();
            float[] masses = { 2, 3, 5 };
            for (int i = 0; i < 3; i++)
            {
                s.getStage(i).mass = masses[i];
                s.getStage(i).cost = 10 * masses[i];
            }
            // Costs are 20 + 30 + 50 = 100. totalWeight runs up from stage 0: 2, then 2 + 3 = 5,
            // then 5 + 5 = 10.
            Assert.Equal(100, s.TotalCost);
            Assert.Equal(new float[] { 2, 5, 10 }, Enumerable.Range(0, 3).Select(i => s.getStage(i).totalWeight));
            s.ClearData();
            Assert.Equal(0, s.Count());
            // The count is 0 after clearing, yet getStage(2) still returns a stage with mass 0.
            Assert.Equal(0, s.getStage(2).mass);
        }

        [Fact]
        public void IspAndDeltaVTakeFuelFromEnginelessStagesAndSolidBoosters()
        {
            ShipData s = new ShipData();
            s.getStage(0).mass = 2;
            s.getStage(0).fuelMass = 1;
            s.getStage(0).fuel = 200;
            var stage1 = s.getStage(1);
            stage1.mass = 8;
            stage1.fuelMass = 3;
            stage1.fuel = 600;
            stage1.thrust = 200;
            stage1.partlist["LiquidEngine"] = new List<Part> { new LiquidEngine { fuelConsumption = 8 } };
            var stage2 = s.getStage(2);
            stage2.mass = 8;
            stage2.thrust = 250;
            stage2.partlist["SolidRocket"] = new List<Part> { new SolidRocket { mass = 8, dryMass = 1.5f, internalFuel = 650, fuelConsumption = 18 } };
            // Stage 1 starts at 2 + 8 = 10 and burns its own 3 plus stage 0's 1, ending at 6.
            // Stage 2 starts at 18, and the booster's 8 − 1.5 = 6.5 of fuel leaves 11.5.
            s.calculateTotals();
            new SOLTERELAdvancedLogic().AnalizeShip(s);

            // Stage 1: 4 mass over 800 units, 8 units/s: 5000 m/s; stage 2: 6.5 mass at 18 * 0.01 per second.
            Assert.Equal(5000 / ShipData.KerbinGravity, stage1.Isp, 2);
            Assert.Equal(5000 * Math.Log(10.0 / 6), stage1.deltaV, 1);
            double v2 = 250 / 0.18;
            Assert.Equal(v2 / ShipData.KerbinGravity, stage2.Isp, 2);
            Assert.Equal(v2 * Math.Log(18 / 11.5), stage2.deltaV, 1);
        }

        [Fact]
        public void ConsultantsRegisterByNameRefusingEmptyAndRepeatedNames()
        {
            Part p = new Part();
            // The plain consultant and the second Basic Stats are refused, so the first Basic
            // Stats module is the one registered.
            p.AddModule<SOLTERELConsultant>();
            p.AddModule<SOLTERELBasicLogic>();
            p.AddModule<SOLTERELBasicLogic>();
            p.AddModule<SOLTERELAdvancedLogic>();
            p.Modules.ForEach(m => m.OnAwake());
            ConsultantManager manager = new ConsultantManager();
            BaseEventData data = new BaseEventData(BaseEventData.Sender.USER);
            data.Set("Manager", manager);
            p.SendEvent("RegisterConsultant", data);

            Assert.Equal(new[] { "SOLTEREL Basic Stats", "SOLTEREL Advanced Stats" }, manager.GetConsultantList());
            Assert.Same(p.Modules[1], manager.GetConsultant("SOLTEREL Basic Stats"));
            GUILayout.Lines.Clear();
            // Asking for a name that was never registered draws a Missing line instead of
            // throwing.
            manager.drawConsultant("Gone", new ShipData());
            Assert.Equal(new[] { "Missing: Gone" }, GUILayout.Lines);
        }

        [Fact]
        public void LastEngineerBackedUpRendersTheWindowUntilItIsDetached()
        {
            Part pod = new Part { mass = 1 };
            EngineerPart first = AddEngineer(pod), second = AddEngineer(pod), clone = AddEngineer(pod);
            clone.isClone = true;
            StartInEditor(first);
            StartInEditor(second);
            StartInEditor(clone);
            // The latest engineer started becomes active, except a clone, so second wins over the
            // clone started after it.
            Assert.Same(second, SOLTERELController.activeEngineer);
            // Two frames in a row each draw the window exactly once, so it is not queued twice.
            Assert.Single(Frame(), "[List]");
            Assert.Single(Frame(), "[List]");

            pod.children.Remove(second);
            second.parent = null;
            // The detachment is noticed on the next frame, which clears the active engineer and
            // empties the draw queue. After that, a clone's backup does not take over, while a
            // real engineer's backup does.
            Frame();
            Assert.Null(SOLTERELController.activeEngineer);
            Assert.Empty(RenderingManager.PostDrawQueue);
            clone.onBackup();
            Assert.Empty(RenderingManager.PostDrawQueue);
            first.onBackup();
            Assert.Same(first, SOLTERELController.activeEngineer);
            Assert.Single(Frame(), "[List]");
        }

        /// <summary>
        /// Torque falls linearly between the tolerances. Slip 2.625 is halfway from 1.25 to 4, so
        /// 10 becomes 5. A disabled ABS keeps 10 at slip 3. The last row has low above high and
        /// still expects 5.
        /// </summary>
        [Theory]
        [InlineData(1.25f, 4f, 1f, false, 10f)]
        [InlineData(1.25f, 4f, 2.625f, false, 5f)]
        [InlineData(1.25f, 4f, 4.5f, false, 0f)]
        [InlineData(1.25f, 4f, 3f, true, 10f)]
        [InlineData(5f, 2f, 2.625f, false, 5f)]
        public void AbsRampsBrakeTorqueDownBetweenLowAndHighTolerance(float low, float high, float slip, bool disabled, float torque)
        {
            AdvancedBrakes b = Gear(low, high);
            // A freshly started gear at throttle 0 holds its parking brake, which would hide what
            // ABS does.
            b.parking = false;
            b.disable = disabled;
            b.vessel.angularMomentum = new Vector3(slip, 0, 0);
            b.OnFixedUpdate();
            Assert.Equal(torque, ((LandingGear)b.part).BrakeTorque, 3);
        }
    }
}
