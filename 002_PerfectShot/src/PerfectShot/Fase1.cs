/*
 * Runs one shooting-gallery phase with seven dianas, each paired with a small saco model at the
 * same spot. The constructor builds everything, AñadeObjetosEscena submits it to the scene and
 * physics and applies the current mode, and Update is then called each frame. The mode comes from
 * the static ControlFases._faseDiana and the hits come from tumbaDiana. In the "all" modes a round
 * ends when all seven are hit and down, and the phase ends after three rounds. In the "one" modes
 * one random diana is raised at a time while dianasTiradasJugador stays above zero. The phase ends
 * by setting estatoFase1 to fin.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Input;
using DigitalRune.Geometry.Shapes;
using DigitalRune.Physics;
using DigitalRune.Physics.ForceEffects;
using DigitalRune.Geometry;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Editor;
using SynapseGaming.LightingSystem.Core;

namespace PerfectShot
{
    /// <summary>
    /// Each diana is held in its own field, so any change to the count of dianas means editing
    /// every switch and every chain of seven statements below.
    /// </summary>
    public class Fase1
    {
        /// <summary>
        /// Loaded once in the constructor and shared by all seven dianas; sacoModel is likewise
        /// shared by all seven sacos.
        /// </summary>
        private Model dianaModel;
        private Model sacoModel;
        // bonus
        private SceneObject saco1, saco2, saco3, saco4, saco5, saco6,saco7;
        // dianas
        private EntityDiana diana1,diana2,diana3,diana4,diana5,diana6,diana7;
        //control
        public int ronda = 1;
        /// <summary>
        /// Round limit for the "all" modes: ronda goes 1→2→3→4, and the phase ends when it passes
        /// 3, so three full clears are played.
        /// </summary>
        private int maximasRondas = 3;
        /// <summary>
        /// Every branch of CambiaFase sets this to 21. Within this class it is only compared with
        /// zero in the "one" modes, where a value of zero or less ends the phase.
        /// </summary>
        public int dianasTiradasJugador = 21;
        /// <summary>
        /// Hit counter raised by tumbaDiana and cleared whenever a round or a single raise is
        /// resolved. CambiaFase also sets it to 1 in the "one" modes so that the first Update
        /// raises a diana.
        /// </summary>
        private int dianasTumbadas = 0;
        /// <summary>
        /// Recomputed in every Update before being passed to each diana, so its starting value is
        /// always overwritten.
        /// </summary>
        private bool automatico = true;
        public bool tienesQueLevantar = false;
        /// <summary>
        /// Set to true whenever the hit counter is cleared or the phase ends. Nothing in this class
        /// sets it back to false.
        /// </summary>
        public bool resetAntiguaColision = false;
        /// <summary>
        /// Holds the last random pick from 1 to 7 in the "one" modes.
        /// </summary>
        private int numeroDIanaLevanta = 0;
        /// <summary>
        /// Static, so it is shared by every Fase1 instance. When true it lets the "one" modes raise
        /// a new diana without a counted hit, and it is cleared as soon as that raise happens.
        /// </summary>
        public static bool dianaAutomatica = false;

        /// <summary>
        /// Callers can watch this field: AñadeObjetosEscena sets it to start, and Update sets it to
        /// fin when the phase is over.
        /// </summary>
        public estadoFase1 estatoFase1 = estadoFase1.start;

        /// <summary>
        /// Builds all fourteen objects but adds none to the scene, so AñadeObjetosEscena must be
        /// called before anything shows up or Update is meaningful.
        /// </summary>
        public Fase1(ContentManager Content, SceneInterface sceneInterface, Simulation simu)
        {
            dianaModel = Content.Load<Model>("Scenes/Models/d");
            sacoModel = Content.Load<Model>("Scenes/Models/Saco");

            // Dianas stand at y = -1.05 in a layout symmetric about x = 0: one at z = -40, then
            // pairs at x = ±5 (z = -25), ±8 (z = -10) and ±3 (z = 5).
            diana1 = new EntityDiana(new Vector3(0,-1.05f,-40), simu, sceneInterface, dianaModel,"Diana1");
            this.diana1._pivotDiana = diana1.PivotTransformaBoundigBoxCenterDown();
            //bonus
            saco1 = new SceneObject(sacoModel, "saco1");
            // The 0.01 scale is applied before the translation, so the saco shrinks about its own
            // origin and then moves to the same point as diana1. The other sacos follow this
            // pattern for their own dianas.
            saco1.World = Matrix.CreateScale(0.01f) * Matrix.CreateTranslation(new Vector3(0, -1.05f, -40));

            diana2 = new EntityDiana(new Vector3(-5,-1.05f,-25), simu, sceneInterface, dianaModel,"Diana2");
            this.diana2._pivotDiana = diana2.PivotTransformaBoundigBoxCenterDown();
            //bonus
            saco2 = new SceneObject(sacoModel, "saco2");
            saco2.World = Matrix.CreateScale(0.01f) * Matrix.CreateTranslation(new Vector3(-5, -1.05f, -25));

            diana3 = new EntityDiana(new Vector3(5,-1.05f,-25), simu, sceneInterface, dianaModel, "Diana3");
            this.diana3._pivotDiana = diana3.PivotTransformaBoundigBoxCenterDown();
            //bonus
            saco3 = new SceneObject(sacoModel, "saco3");
            saco3.World = Matrix.CreateScale(0.01f) * Matrix.CreateTranslation(new Vector3(5, -1.05f, -25));

            diana4 = new EntityDiana(new Vector3(-8,-1.05f,-10), simu, sceneInterface, dianaModel, "Diana4");
            this.diana4._pivotDiana = diana4.PivotTransformaBoundigBoxCenterDown();
            //bonus
            saco4 = new SceneObject(sacoModel, "saco4");
            saco4.World = Matrix.CreateScale(0.01f) * Matrix.CreateTranslation(new Vector3(-8, -1.05f, -10));

            diana5 = new EntityDiana(new Vector3(8,-1.05f,-10), simu, sceneInterface, dianaModel,"Diana5");
            this.diana5._pivotDiana = diana5.PivotTransformaBoundigBoxCenterDown();
            //bonus
            saco5 = new SceneObject(sacoModel, "saco5");
            saco5.World = Matrix.CreateScale(0.01f) * Matrix.CreateTranslation(new Vector3(8, -1.05f, -10));

            diana6 = new EntityDiana(new Vector3(-3,-1.05f,5), simu, sceneInterface, dianaModel,"Diana6");
            this.diana6._pivotDiana = diana6.PivotTransformaBoundigBoxCenterDown();
            //bonus
            saco6 = new SceneObject(sacoModel, "saco6");
            saco6.World = Matrix.CreateScale(0.01f) * Matrix.CreateTranslation(new Vector3(-3, -1.05f, 5));

            diana7 = new EntityDiana(new Vector3(3,-1.05f,5), simu, sceneInterface, dianaModel, "Diana7");
            this.diana7._pivotDiana = diana7.PivotTransformaBoundigBoxCenterDown();
            //bonus
            saco7 = new SceneObject(sacoModel, "saco7");
            saco7.World = Matrix.CreateScale(0.01f) * Matrix.CreateTranslation(new Vector3(3, -1.05f, 5));
        }

        /// <summary>
        /// Sacos go to the scene's object manager directly, while each diana adds itself to both
        /// the simulation and the scene. After that the current mode is applied and the phase state
        /// is reset.
        /// </summary>
        public void AñadeObjetosEscena(SceneInterface sceneInterface, Simulation simu)
        {
            sceneInterface.ObjectManager.Submit(saco1);
            sceneInterface.ObjectManager.Submit(saco2);
            sceneInterface.ObjectManager.Submit(saco3);
            sceneInterface.ObjectManager.Submit(saco4);
            sceneInterface.ObjectManager.Submit(saco5);
            sceneInterface.ObjectManager.Submit(saco6);
            sceneInterface.ObjectManager.Submit(saco7);
            diana1.AñadeObjetoEscena(simu, sceneInterface);
            diana2.AñadeObjetoEscena(simu, sceneInterface);
            diana3.AñadeObjetoEscena(simu, sceneInterface);
            diana4.AñadeObjetoEscena(simu, sceneInterface);
            diana5.AñadeObjetoEscena(simu, sceneInterface);
            diana6.AñadeObjetoEscena(simu, sceneInterface);
            diana7.AñadeObjetoEscena(simu, sceneInterface);

            // CambiaFase must run after the dianas are in the scene, since it changes their flags
            // and, in LevantaUna, calls TumbaLaDiana on them.
            this.CambiaFase();
            estatoFase1 = estadoFase1.start;

        }
        //cambia de estado de diana
        public void CambiaFase()
        {
            // Sets the starting state of every diana for the current mode. In every mode it also
            // resets dianasTiradasJugador to 21 and movimientoX to 0. The bonus cases leave
            // everything unchanged.
            switch (ControlFases._faseDiana)
            {
                // Static mode: horizontal movement off and all seven flagged with levantaDiana at
                // once.
                case FasesDianas.LevantaTodas:
                    dianasTiradasJugador = 21;
                    diana1.MovimientoOrizontalActivo = false;
                    diana2.MovimientoOrizontalActivo = false;
                    diana3.MovimientoOrizontalActivo = false;
                    diana4.MovimientoOrizontalActivo = false;
                    diana5.MovimientoOrizontalActivo = false;
                    diana6.MovimientoOrizontalActivo = false;
                    diana7.MovimientoOrizontalActivo = false;

                    diana1.levantaDiana = true;
                    diana2.levantaDiana = true;
                    diana3.levantaDiana = true;
                    diana4.levantaDiana = true;
                    diana5.levantaDiana = true;
                    diana6.levantaDiana = true;
                    diana7.levantaDiana = true;
                    diana1.movimientoX = 0;
                    diana2.movimientoX = 0;
                    diana3.movimientoX = 0;
                    diana4.movimientoX = 0;
                    diana5.movimientoX = 0;
                    diana6.movimientoX = 0;
                    diana7.movimientoX = 0;
                    break;
                // Same as LevantaTodas, but with horizontal movement switched on.
                case FasesDianas.LevantaTodasMovimiento:
                    dianasTiradasJugador = 21;
                    diana1.MovimientoOrizontalActivo = true;
                    diana2.MovimientoOrizontalActivo = true;
                    diana3.MovimientoOrizontalActivo = true;
                    diana4.MovimientoOrizontalActivo = true;
                    diana5.MovimientoOrizontalActivo = true;
                    diana6.MovimientoOrizontalActivo = true;
                    diana7.MovimientoOrizontalActivo = true;
                    diana1.levantaDiana = true;
                    diana2.levantaDiana = true;
                    diana3.levantaDiana = true;
                    diana4.levantaDiana = true;
                    diana5.levantaDiana = true;
                    diana6.levantaDiana = true;
                    diana7.levantaDiana = true;
                    diana1.movimientoX = 0;
                    diana2.movimientoX = 0;
                    diana3.movimientoX = 0;
                    diana4.movimientoX = 0;
                    diana5.movimientoX = 0;
                    diana6.movimientoX = 0;
                    diana7.movimientoX = 0;
                    break;
                // Lays all seven down and presets dianasTumbadas to 1. Once every diana reports
                // estaSuelo, the first Update then picks a random diana.
                case FasesDianas.LevantaUna:
                    dianasTiradasJugador = 21;
                    diana1.MovimientoOrizontalActivo = false;
                    diana2.MovimientoOrizontalActivo = false;
                    diana3.MovimientoOrizontalActivo = false;
                    diana4.MovimientoOrizontalActivo = false;
                    diana5.MovimientoOrizontalActivo = false;
                    diana6.MovimientoOrizontalActivo = false;
                    diana7.MovimientoOrizontalActivo = false;
                    // The order here is needed, because Update's "one" branch waits for all seven
                    // to be on the ground before raising another.
                    diana1.TumbaLaDiana();
                    diana2.TumbaLaDiana();
                    diana3.TumbaLaDiana();
                    diana4.TumbaLaDiana();
                    diana5.TumbaLaDiana();
                    diana6.TumbaLaDiana();
                    diana7.TumbaLaDiana();
                    diana1.movimientoX = 0;
                    diana2.movimientoX = 0;
                    diana3.movimientoX = 0;
                    diana4.movimientoX = 0;
                    diana5.movimientoX = 0;
                    diana6.movimientoX = 0;
                    diana7.movimientoX = 0;
                    dianasTumbadas = 1;
                    break;
                // Like LevantaUna with movement on, except that TumbaLaDiana is not called here.
                // The first random raise therefore waits until each diana already reports
                // estaSuelo.
                case FasesDianas.LevantaUnaMovimiento:
                    dianasTiradasJugador = 21;
                    diana1.MovimientoOrizontalActivo = true;
                    diana2.MovimientoOrizontalActivo = true;
                    diana3.MovimientoOrizontalActivo = true;
                    diana4.MovimientoOrizontalActivo = true;
                    diana5.MovimientoOrizontalActivo = true;
                    diana6.MovimientoOrizontalActivo = true;
                    diana7.MovimientoOrizontalActivo = true;
                    diana1.movimientoX = 0;
                    diana2.movimientoX = 0;
                    diana3.movimientoX = 0;
                    diana4.movimientoX = 0;
                    diana5.movimientoX = 0;
                    diana6.movimientoX = 0;
                    diana7.movimientoX = 0;
                    dianasTumbadas = 1;
                    break;
                // No setup is done for the bonus rounds, and Update has no case for them either,
                // so only the per-diana updates run.
                case FasesDianas.bonusRonda1:

                break;
                case FasesDianas.bonusRonda2:

                break;
                case FasesDianas.bonusRonda3:

                break;
            }
        }

        //update control de fase
        public void Update(float elapsedTime, GameTime gametime)
        {
            // Applies the mode's rules for the frame first, and only then updates the seven
            // dianas.
            switch (ControlFases._faseDiana)
            {
                // Movement is forced off every frame in this mode, while LevantaTodasMovimiento
                // does not reassert it.
                case FasesDianas.LevantaTodas:
                    diana1.MovimientoOrizontalActivo = false;
                    diana2.MovimientoOrizontalActivo = false;
                    diana3.MovimientoOrizontalActivo = false;
                    diana4.MovimientoOrizontalActivo = false;
                    diana5.MovimientoOrizontalActivo = false;
                    diana6.MovimientoOrizontalActivo = false;
                    diana7.MovimientoOrizontalActivo = false;
                    // Both checks are needed: seven counted hits and every diana settled on the
                    // ground. Counting hits alone could raise a new round while dianas are still
                    // falling.
                    if (dianasTumbadas == 7 && diana1.estaSuelo && diana2.estaSuelo && diana3.estaSuelo &&
                    diana4.estaSuelo && diana5.estaSuelo && diana6.estaSuelo && diana7.estaSuelo)
                    {
                        // Example: on the third clear, ronda goes from 3 to 4, and 4 > 3 ends the
                        // phase. On the first two clears it becomes 2 or 3 and the dianas are
                        // raised again.
                        ronda++;
                        if (this.ronda > this.maximasRondas)
                        {
                            dianasTumbadas = 0;
                            // On the way out, ronda goes back to 1 and the shared
                            // PerfectShotGame.totalDisparoFase is zeroed, so the next phase starts
                            // fresh.
                            this.resetAntiguaColision = true;
                            estatoFase1 = estadoFase1.fin;
                            ronda = 1;
                            PerfectShotGame.totalDisparoFase = 0;
                        }
                        else
                        {
                            // Starting the next round means flagging all seven for raising and
                            // clearing the hit counter, so later hits count toward the new round.
                            diana1.levantaDiana = true;
                            diana2.levantaDiana = true;
                            diana3.levantaDiana = true;
                            diana4.levantaDiana = true;
                            diana5.levantaDiana = true;
                            diana6.levantaDiana = true;
                            diana7.levantaDiana = true;
                            dianasTumbadas = 0;
                            this.resetAntiguaColision = true;
                        }
                    }
                break;
                // Same round logic as LevantaTodas, but movement is left as CambiaFase set it.
                case FasesDianas.LevantaTodasMovimiento:
                    if (dianasTumbadas == 7 && diana1.estaSuelo && diana2.estaSuelo && diana3.estaSuelo &&
                    diana4.estaSuelo && diana5.estaSuelo && diana6.estaSuelo && diana7.estaSuelo)
                    {
                        ronda++;
                        if (this.ronda > this.maximasRondas)
                        {
                            dianasTumbadas = 0;
                            this.resetAntiguaColision = true;
                            estatoFase1 = estadoFase1.fin;
                            ronda = 1;
                            PerfectShotGame.totalDisparoFase = 0;
                        }
                        else
                        {
                            diana1.levantaDiana = true;
                            diana2.levantaDiana = true;
                            diana3.levantaDiana = true;
                            diana4.levantaDiana = true;
                            diana5.levantaDiana = true;
                            diana6.levantaDiana = true;
                            diana7.levantaDiana = true;
                            dianasTumbadas = 0;
                            this.resetAntiguaColision = true;
                        }
                    }
                break;
                case FasesDianas.LevantaUna:
                    // While shots remain, a new diana is raised only after the current one is hit,
                    // or after dianaAutomatica is set from outside this class.
                    if (dianasTiradasJugador > 0)
                    {
                        if (dianasTumbadas == 1 || dianaAutomatica)
                        {
                            // Raised as soon as a hit or an automatic trigger is seen, even while
                            // the raise below is still waiting for every diana to reach the
                            // ground.
                            this.resetAntiguaColision = true;
                            // Waiting for all seven to report estaSuelo keeps a new diana from
                            // rising while the last one is still falling. Until then the hit
                            // counter is not reset, so this check repeats every frame.
                            if (diana1.estaSuelo && diana2.estaSuelo && diana3.estaSuelo &&
                    diana4.estaSuelo && diana5.estaSuelo && diana6.estaSuelo && diana7.estaSuelo)
                            {
                                dianaAutomatica = false;
                                dianasTumbadas = 0;
                                // The switch maps 1 to 7 to one diana each. Clearing the counter
                                // and dianaAutomatica first means exactly one raise happens per
                                // hit.
                                numeroDIanaLevanta = PerfectShotGame.randomNumer.Next(1, 8);
                                switch (numeroDIanaLevanta)
                                {
                                    case 1:
                                        this.diana1.levantaDiana = true;
                                        break;
                                    case 2:
                                        this.diana2.levantaDiana = true;
                                        break;
                                    case 3:
                                        this.diana3.levantaDiana = true;
                                        break;
                                    case 4:
                                        this.diana4.levantaDiana = true;
                                        break;
                                    case 5:
                                        this.diana5.levantaDiana = true;
                                        break;
                                    case 6:
                                        this.diana6.levantaDiana = true;
                                        break;
                                    case 7:
                                        this.diana7.levantaDiana = true;
                                        break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // When no shots remain, all dianas are laid down and the phase ends with
                        // the same resets as the other modes.
                        this.diana1.TumbaLaDiana();
                        this.diana2.TumbaLaDiana();
                        this.diana3.TumbaLaDiana();
                        this.diana4.TumbaLaDiana();
                        this.diana5.TumbaLaDiana();
                        this.diana6.TumbaLaDiana();
                        this.diana7.TumbaLaDiana();
                        dianasTumbadas = 0;
                        this.resetAntiguaColision = true;
                        estatoFase1 = estadoFase1.fin;
                        ronda = 1;
                        PerfectShotGame.totalDisparoFase = 0;
                    }
                break;
                // Same single-target logic as LevantaUna. Whether the dianas move is decided by
                // the flags CambiaFase set.
                case FasesDianas.LevantaUnaMovimiento:
                    if (dianasTiradasJugador > 0)
                    {
                        if (dianasTumbadas == 1 || dianaAutomatica)
                        {
                            this.resetAntiguaColision = true;
                            if (diana1.estaSuelo && diana2.estaSuelo && diana3.estaSuelo &&
                                diana4.estaSuelo && diana5.estaSuelo && diana6.estaSuelo && diana7.estaSuelo)
                            {
                                dianaAutomatica = false;
                                dianasTumbadas = 0;
                                numeroDIanaLevanta = PerfectShotGame.randomNumer.Next(1, 8);
                                switch (numeroDIanaLevanta)
                                {
                                    case 1:
                                        this.diana1.levantaDiana = true;
                                        break;
                                    case 2:
                                        this.diana2.levantaDiana = true;
                                        break;
                                    case 3:
                                        this.diana3.levantaDiana = true;
                                        break;
                                    case 4:
                                        this.diana4.levantaDiana = true;
                                        break;
                                    case 5:
                                        this.diana5.levantaDiana = true;
                                        break;
                                    case 6:
                                        this.diana6.levantaDiana = true;
                                        break;
                                    case 7:
                                        this.diana7.levantaDiana = true;
                                        break;
                                }
                            }
                        }
                    }
                    else
                    {
                        this.diana1.TumbaLaDiana();
                        this.diana2.TumbaLaDiana();
                        this.diana3.TumbaLaDiana();
                        this.diana4.TumbaLaDiana();
                        this.diana5.TumbaLaDiana();
                        this.diana6.TumbaLaDiana();
                        this.diana7.TumbaLaDiana();
                        dianasTumbadas = 0;
                        this.resetAntiguaColision = true;
                        estatoFase1 = estadoFase1.fin;
                        ronda = 1;
                        PerfectShotGame.totalDisparoFase = 0;
                    }
                break;
            }
            // The dianas are told to run in automatic mode only in the single-target modes.
            if (ControlFases._faseDiana == FasesDianas.LevantaUna || ControlFases._faseDiana == FasesDianas.LevantaUnaMovimiento)
            {
                automatico = true;
            }
            else
            {
                automatico = false;
            }
            // Every diana is updated every frame, whatever the mode, including the bonus modes
            // that the switch above skips.
            diana1.Update(elapsedTime, gametime,automatico);
            diana2.Update(elapsedTime, gametime,automatico);
            diana3.Update(elapsedTime, gametime,automatico);
            diana4.Update(elapsedTime, gametime,automatico);
            diana5.Update(elapsedTime, gametime,automatico);
            diana6.Update(elapsedTime, gametime,automatico);
            diana7.Update(elapsedTime, gametime,automatico);
        }

        /// <summary>
        /// Called with a diana's name when it is hit. Any name other than "Diana1" to "Diana7" is
        /// ignored. Repeated calls for the same name each add to dianasTumbadas, so the count of
        /// seven in the "all" modes rises by one per call.
        /// </summary>
        public void tumbaDiana(string name)
        {
            switch (name)
            {
                case "Diana1":
                    dianasTumbadas += 1;
                    this.diana1.tumbaDiana = true;
                break;
                case "Diana2":
                    dianasTumbadas += 1;
                    this.diana2.tumbaDiana = true;
                break;
                case "Diana3":
                    dianasTumbadas += 1;
                    this.diana3.tumbaDiana = true;
                break;
                case "Diana4":
                    dianasTumbadas += 1;
                    this.diana4.tumbaDiana = true;
                break;
                case "Diana5":
                    dianasTumbadas += 1;
                    this.diana5.tumbaDiana = true;
                break;
                case "Diana6":
                    dianasTumbadas += 1;
                    this.diana6.tumbaDiana = true;
                break;
                case "Diana7":
                    dianasTumbadas += 1;
                    this.diana7.tumbaDiana = true;
                break;
            }
        }

        /// <summary>
        /// Reports the named diana's levantaDiana flag, so callers can tell whether it is flagged
        /// to rise.
        /// </summary>
        public bool SeEstaLevantando(string name)
        {
            switch (name)
            {
                case "Diana1":
                    return diana1.levantaDiana;
                case "Diana2":
                    return diana2.levantaDiana;
                case "Diana3":
                    return diana3.levantaDiana;
                case "Diana4":
                    return diana4.levantaDiana;
                case "Diana5":
                    return diana5.levantaDiana;
                case "Diana6":
                    return diana6.levantaDiana;
                case "Diana7":
                    return diana7.levantaDiana;
            }
            // An unknown name reports false.
            return false;
        }
    }
}
