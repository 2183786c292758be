/*
 * Runs the main gameplay screen of a target-shooting game. Each frame it updates the camera, the
 * physics simulation and the current stage. When the player fires, it casts a ray from the camera,
 * scores the hit, and drives stage changes, the countdown timer, ammunition and game over. State
 * is shared through the static classes ControlFases (scenario, target phase, phase state),
 * ValoresArma (magazine, reserve, reload and bolt flags) and ParametrosJuego (level, round, mode,
 * score tables). The constructor must run before LoadContent, because it builds the lighting scene
 * interface and physics simulation that the stage objects are added to. Update then sets flags
 * that Draw reads in the same frame, and UnloadContent resets the shared statics and releases
 * scenes, audio and physics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Particles;
using DigitalRune.Geometry;
using DigitalRune.Geometry.Collisions;
using DigitalRune.Geometry.Shapes;
using DigitalRune.Mathematics.Algebra;
using DigitalRune.Mathematics.Statistics;
using DigitalRune.Physics;
using DigitalRune.Physics.ForceEffects;
using DigitalRune;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using RREngine.RREngineCamera;
using EasyStorage;

namespace PerfectShot
{
    /// <summary>
    /// Game screen that owns one play session: three stage objects (Fase1, Fase2, faseBonus) share
    /// a single Simulation and SceneInterface, and the active one is chosen by the static
    /// ControlFases._escenerario.
    /// </summary>
    public class PerfectShotGame : GameScreen
    {
        #region valoresGlobales
        /// <summary>
        /// Returns a value from the shared static Random. randomNumer is created in the constructor
        /// and set to null in UnloadContent, so this property only works between those two calls.
        /// </summary>
        public int GetRandomNumero
        {
            get
            {
                // Next(50) yields an integer from 0 to 49 inclusive.
                return PerfectShotGame.randomNumer.Next(50);
            }
        }
        #endregion

        #region Declaraciones
        /// <summary>
        /// Valor numerico para crear un fundido a negro cuando el juego esta en pausa
        /// </summary>
        float pauseAlpha;
        /// <summary>
        /// Score panel shown while the phase state is bonusScore. Its scoreBonus is added to
        /// scoreJugador when the state becomes negro, then set back to zero.
        /// </summary>
        PintaScoreBonus pintaScore;
        /// <summary>
        /// cambiaFase on this object advances ControlFases._faseDiana; the negro branch of Update
        /// reads that value to pick the next scenario.
        /// </summary>
        ControlFases controlaFasesJuego;
        /// <summary>
        /// The constructor's content parameter is passed to the lighting manager and particles but
        /// is not stored here, so LoadContent creates this manager itself when it is null.
        /// </summary>
        ContentManager content;
        
        /// <summary>
        /// Set by detectaColisionFase2 when a figure is hit above its head height. Update turns it
        /// into 1000 points, and Draw then shows the Perfect text and clears it.
        /// </summary>
        bool _disparoCabeza;
        /// <summary>
        /// Figures still to knock down in the building stage. Each figure hit lowers it by one,
        /// CambiaScenario resets it to 21, and reaching zero or less ends the stage.
        /// </summary>
        int totalMuñecosTirados = 21;
        Model hierva;
        Model skybox;
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        Texture2D hiervaTextura;

        //Declaraciones de logica juego
        Fase1 _fase1;
        Fase2 _fase2;
        faseBonus _faseBonus;
        /// <summary>
        /// Dibujado y texto perfect
        /// </summary>
        Perfect dibujaPerfect;
        /// <summary>
        /// Static, so it is shared by every instance. When true, Draw shows the full-screen scope
        /// texture; otherwise it shows a 20-pixel crosshair. Update clears it during the score and
        /// fade states.
        /// </summary>
        public static bool pintaMiral = false;

        /// <summary>
        /// Cámara
        /// </summary>
        RRCamaraInicial camara;
        /// <summary>
        /// Player built on the same camera. Its disparo flag starts shot handling, its precision
        /// offsets the ray origin, and vidas counts lives in perfect mode.
        /// </summary>
        player jugador;

        #region varibles Disparo
        Texture2D mira;
        Texture2D mirapeque;
        /// <summary>
        /// Bullet-hole decals; all of them are removed each time the negro transition changes
        /// scenario.
        /// </summary>
        ImpatosDisparo impactos;
        /// <summary>
        /// Result of the latest ray test. The scoring code in Update reads it straight after
        /// calling detectaColision or detectaColisionFase2.
        /// </summary>
        bool colision = false;
        #endregion

        #region Variables de renderizado 

        AlphaTestEffect alphaFx;

        bool firstMouseSample = true;
        Matrix[] boneTransformsHierba;
        SpriteFont font;

        /// <summary>
        /// Used only by GetViewMatrix in the constructor. After that, Update overwrites view with
        /// the active camera's view each frame unless the lighting editor is attached.
        /// </summary>
        Vector3 viewPosition = new Vector3(113, 25, 158);
        Vector3 viewRotation = new Vector3(-3.14f, 0.316f, 0);
                
        Matrix view = Matrix.Identity;
        Matrix projection = Matrix.Identity;
        Matrix skyboxWorld = Matrix.Identity;
        
        #endregion

        #region Valores varios
        /// <summary>
        /// Countdown for the current stage. It is reduced only while the phase state is start, and
        /// it is reset from tiempoFaseNormal or tiempoFaseBonus by CambiaScenario.
        /// </summary>
        public static TimeSpan timeFase;
        /// <summary>
        /// Static starting time for normal stages, shortened by five seconds each time the building
        /// stage is cleared.
        /// </summary>
        public static TimeSpan tiempoFaseNormal = new TimeSpan(0, 2, 0);//2 minutos 
        /// <summary>
        /// Static starting time for bonus stages, shortened by two seconds per cleared building
        /// stage, down to 24 seconds.
        /// </summary>
        public static TimeSpan tiempoFaseBonus = new TimeSpan(0, 0, 40);
        /// <summary>
        /// Total de disparos para la siguiente fase
        /// </summary>
        public static int totalDisparoFase=0;
        /// <summary>
        /// Texturas para la gestion de los valores de pintado de alfa segun la que este en activo
        /// </summary>
        Texture2D fundido;
        /// <summary>
        /// Shared Random used by GetRandomNumero; recreated by every constructor call.
        /// </summary>
        public static Random randomNumer;
       #endregion

        #region variables del SynapseGaming engine
        /// <summary>
        /// Sampler configured for wrap addressing and anisotropic filtering in LoadContent.
        /// </summary>
        SamplerState sampleState = new SamplerState();
        /// <summary>
        /// Two lighting-system scenes. sceneBase serves the base and bonus scenarios and
        /// sceneEdificio serves the building scenario; CambiaScenario clears the scene interface
        /// and submits one of them.
        /// </summary>
        SynapseGaming.LightingSystem.Rendering.Scene sceneBase;
        SynapseGaming.LightingSystem.Rendering.Scene sceneEdificio;
        #endregion

        #region Particulas
        /// <summary>
        /// World position where the last hit produced particles; updateImpacParticulas emits from
        /// here.
        /// </summary>
        Vector3 posicionParticulas = Vector3.Zero;
        Particles.ParticleSystem impactosParticulas;
        /// <summary>
        /// Raised by a ray hit on a rigid body. While it is true, Update calls
        /// updateImpacParticulas each frame until six particles have been emitted.
        /// </summary>
        bool particulasActiva = false;
        int numeroDePArticulas = 0;
        #endregion

        #region Dibujado del panel de municion restante
        /// <summary>
        /// Ammunition panel; its cargadoresPinta count drops by one on each completed reload.
        /// </summary>
        Municion panelMunicion;
        #endregion

        #region scoreJugador
        /// <summary>
        /// Running score. Shot points are multiplied by multiplicador before being added, and bonus
        /// panel points are added on the negro transition.
        /// </summary>
        int scoreJugador;
        /// <summary>
        /// Grows by one for each consecutive 1000-point shot after the first, and returns to 1 on
        /// any other result or on a stage change.
        /// </summary>
        int multiplicador = 1;
        /// <summary>
        /// Para verificar si enseñar o no cartel "PERFECT"
        /// </summary>
        int puntosAnteriores = 0;
        #endregion

        /// <summary>
        /// DigitalRune physics world; the player's shot rays are tested against its
        /// CollisionDomain, and it is stepped once per active frame.
        /// </summary>
        Simulation _simulacion = new Simulation();


        #region sistemaIluminacionSynapse
        SynapseGaming.LightingSystem.Core.LightingSystemPreferences preferences;
        SynapseGaming.LightingSystem.Core.LightingSystemManager lightingSystemManager;
        SynapseGaming.LightingSystem.Core.ContentRepository contentRepository;
        SynapseGaming.LightingSystem.Core.SceneInterface sceneInterface;
        SynapseGaming.LightingSystem.Core.FrameBuffers frameBuffers;
        SynapseGaming.LightingSystem.Core.SceneState sceneState;
        SynapseGaming.LightingSystem.Core.SceneEnvironment environment;
        #endregion

        #region Sonidos
        AudioEngine engine;
        SoundBank soundBank;
        WaveBank waveBank;
        /// <summary>
        /// Cues from the XACT sound bank. Most replays first fetch a fresh cue with GetCue, because
        /// an XACT cue that has finished cannot be started again.
        /// </summary>
        Cue viento;
        Cue reload;
        Cue cartucho;
        Cue sinbalas;
        Cue SonidoDisparo;
        Cue cerrojo;
        Cue logro;

        /// <summary>
        /// Default audio category, held at 0.25 times ParametrosJuego.volumenSonido; Draw reapplies
        /// this while the pause fade is visible.
        /// </summary>
        AudioCategory fxVolumen;
        #endregion

        #region Game Over variables
        /// <summary>
        /// Once true, Update stops gameplay and runs only the game-over countdown and exit path.
        /// </summary>
        bool gameOver = false;
        /// <summary>
        /// Ten-second wait on the game-over message before returning to the menus.
        /// </summary>
        TimeSpan tiempoGameOver = new TimeSpan(0, 0, 10);
        #endregion

        /// <summary>
        /// The timer turns red while minutes are zero and seconds are below this value. 31 gives
        /// the last 30 seconds of a normal stage; CambiaScenario sets 11 for bonus stages, giving
        /// the last 10.
        /// </summary>
        int segundosAlerta = 31;
        #region tiempo del juego
        Vector2 anchoTimePinta;
        Texture2D cronometroTexture;
        public Texture2D dianaMuñecoTexture;
        public Texture2D dianaFaltanTexute;
        Color colorTiempo = Color.White;
        /// <summary>
        /// Name of the rigid body hit by the last ray. AnteriorNombreColision keeps the previous
        /// target's name so a second hit on the same standing target in the base stage is not
        /// counted again.
        /// </summary>
        public string nombreColision="";
        public string AnteriorNombreColision="";
        /// <summary>
        /// Es un contador del tiempo que queda de carga realizada hasta el tiempo que el personaje tiene que hacer el sonido del cerrojo
        /// </summary>
        float tiempoSonidoCerrojoEspera;
        /// <summary>
        /// Passed to dibujaPerfect.draw. It is set true by a 1000-point target hit and false after
        /// a head shot.
        /// </summary>
        bool pintaPerfect =true;
        /// <summary>
        /// La posicion en 3d de la colision del rayo con el modelo
        /// </summary>
        Vector3 posicionColision=Vector3.Zero;
        /// <summary>
        /// La posicion en 3d de La colisión del rayo con el modelo, 
        /// utilizado para crear los impactos con las balas
        /// </summary>
        Vector3 posicionImpacto=Vector3.Zero;
        /// <summary>
        /// El Logro actual del Jugador
        /// </summary>
        PintaLogro dibujarLogro;
        /// <summary>
        /// Counts weak or missed shots and is reset by 900- and 1000-point hits. Draw shows the
        /// slow-trigger message once it passes 3.
        /// </summary>
        public int falloJugadorDisparos=0;
        /// <summary>
        /// Fields for the fade of that message: alfaMensageEresMalo is its alpha,
        /// pintaMensageEresMalo keeps it on screen, and enciendeMensageEresMalo chooses fading in
        /// over fading out.
        /// </summary>
        public bool mesangeEresMalo;
        public float alfaMensageEresMalo;
        public bool pintaMensageEresMalo;
        public bool enciendeMensageEresMalo;
        Matrix viewViejo = Matrix.Identity;
        /// <summary>
        /// Pad index of the controlling player, refreshed from ControllingPlayer on every
        /// HandleInput call.
        /// </summary>
        private PlayerIndex MandoJugador;
        string timePinta;
        /// <summary>
        /// Figure number returned by Fase2 for the hit body; it selects the head-height threshold.
        /// </summary>
        int figuraUtilizada;
        /// <summary>
        /// Este es el tiempo que le dura el borde rojo del tiempo del juego en la pantalla
        /// </summary>
        TimeSpan tiempoInterminete = new TimeSpan(0, 0, 1);
        #endregion
        #endregion

        /// <summary>
        /// Builds the physics world, the lighting system and the camera. This must happen before
        /// LoadContent, which adds stage objects to _simulacion and sceneInterface.
        /// </summary>
        public PerfectShotGame(Game game, GameServiceContainer service, ContentManager content, GraphicsDeviceManager graphics)
        {
            // Gravity and damping act on every rigid body the stages later add to this simulation.
            _simulacion.ForceEffects.Add(new Gravity());
            _simulacion.ForceEffects.Add(new Damping());
            

            #region SynapseActivar
            // The lighting manager, scene state, scene interface and frame buffers make up the
            // render pipeline that Draw runs each frame.
            lightingSystemManager = new SynapseGaming.LightingSystem.Core.LightingSystemManager(service, content);

            sceneState = new SynapseGaming.LightingSystem.Core.SceneState();
            sceneInterface = new SynapseGaming.LightingSystem.Core.SceneInterface(graphics);

            sceneInterface.CreateDefaultManagers(false);
            frameBuffers = new SynapseGaming.LightingSystem.Core.FrameBuffers(graphics, DetailPreference.High, DetailPreference.High);

            sceneInterface.ResourceManager.AssignOwnership(frameBuffers);

            // F11 opens the lighting-system editor. While the editor is attached, Update stops
            // copying the game camera's view so the editor controls it.
            sceneInterface.Editor.LaunchKey = Keys.F11;

            // The render manager is told not to clear the back buffer, because RenderSky clears
            // depth and stencil and draws the sky first. A clear here would erase the sky.
            if (sceneInterface.RenderManager is SynapseGaming.LightingSystem.Rendering.BaseRenderManager)
            {

                (sceneInterface.RenderManager as SynapseGaming.LightingSystem.Rendering.BaseRenderManager).ClearBackBufferEnabled = false;
            }
             #region opcionesMejoraAparienciaSynapse
            // Quality preferences: medium effects and shadows, high post-processing, anisotropic
            // texture sampling at anisotropy 4.
            preferences = new SynapseGaming.LightingSystem.Core.LightingSystemPreferences();
            preferences.EffectDetail = SynapseGaming.LightingSystem.Core.DetailPreference.Medium;
            preferences.MaxAnisotropy = 4;
            preferences.PostProcessingDetail = SynapseGaming.LightingSystem.Core.DetailPreference.High;
            preferences.ShadowDetail = SynapseGaming.LightingSystem.Core.DetailPreference.Medium;
            preferences.ShadowQuality = 1.0f;
            preferences.TextureSampling = SamplingPreference.Anisotropic;
            #endregion
            #endregion

            tiempoGameOver = new TimeSpan(0, 0, 10);
            pintaScore = new PintaScoreBonus();
            controlaFasesJuego = new ControlFases();
            scoreJugador = 0;
            randomNumer = new Random();
            // Takes the current value of the static tiempoFaseNormal, which may already have been
            // shortened by cleared building stages.
            timeFase = tiempoFaseNormal;
            impactos = new ImpatosDisparo();
            view = GetViewMatrix();
            // The particle system is a game component, so the game updates and draws it itself;
            // UnloadContent removes it from Game.Components.
            impactosParticulas = new SystemParticles.ImpactParticles(game, content);
            game.Components.Add(impactosParticulas);
            // Camera placed at (0, -1, 40) with near plane 0.5; the player object drives it.
            camara = new RRCamaraInicial(new Vector3(0, -1, 40), new Vector3(0, 5, -5), 1f, 1f);
            camara.NearPlane = 0.5f;

            jugador = new player(camara);

            // Registered under the name "camara" and made active. Update, the collision methods
            // and the projection copy all read RRManagerCamara.CamaraActiva, which is this camera.
            RRManagerCamara.AñadeCamara(camara,"camara");
            RRManagerCamara.SetCameraActive("camara");
        
        }

        /// <summary>
        /// Carga todos los elemtos del juego necesarios para la EntryScreen
        /// </summary>
        public override void LoadContent()
        {
            // Creates its own content manager rooted at "Content" when none is set; UnloadContent
            // unloads everything loaded through it.
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }

            // Lighting-system content repository; UnloadContent clears and disposes it.
            contentRepository = content.Load<ContentRepository>("Content");

            spriteBatch = ScreenManager.SpriteBatch;

            fundido = content.Load<Texture2D>("Textures/blank");

            // Both scenes are loaded up front so CambiaScenario can switch between them without
            // loading.
            sceneBase = content.Load<SynapseGaming.LightingSystem.Rendering.Scene>("Scenes/Scene");
            sceneEdificio = content.Load<SynapseGaming.LightingSystem.Rendering.Scene>("Scenes/Scene2");

            // Alpha-test effect created on the screen's graphics device.
            alphaFx = new AlphaTestEffect(ScreenManager.GraphicsDevice);

            sampleState.AddressU = TextureAddressMode.Wrap;
            sampleState.AddressV = TextureAddressMode.Wrap;
            sampleState.Filter = TextureFilter.Anisotropic;

            // The skybox model is drawn by RenderSky before the lit scene; if it were null,
            // RenderSky would only clear to black.
            skybox = content.Load<Model>("Scenes/Models/skybox/skybox");
            // The matrices apply left to right: a 5-unit translation along -Z, a quarter-turn
            // about X, then 0.85 of a half-turn about Y. RenderSky adds a further 180° Y turn.
            skyboxWorld = Matrix.CreateTranslation(new Vector3(0, 0, -5)) *
                          Matrix.CreateRotationX(MathHelper.Pi * -(1.0f / 2)) *
                          Matrix.CreateRotationY(MathHelper.Pi * -(0.85f));
            // All three stages share the content, scene interface and simulation. Only the stage
            // matching the static scenario gets its objects added now; the negro transition in
            // Update adds the others later.
            _fase1 = new Fase1(content, sceneInterface, _simulacion);
            _fase2 = new Fase2(content, sceneInterface, _simulacion);
            _faseBonus = new faseBonus(content, sceneInterface, _simulacion);

            // ControlFases._escenerario is static, so its value at the time of loading decides
            // which stage starts.
            if (ControlFases._escenerario == Escenario.nivelBase)
            {
                _fase1.AñadeObjetosEscena(sceneInterface, _simulacion);
            }
            else if (ControlFases._escenerario == Escenario.nivelEdificio)
            {
                _fase2.AñadeObjetosEscena(sceneInterface, _simulacion);
            }
            else
            {
                _faseBonus.AñadeObjetosEscena(sceneInterface, _simulacion);
            }

            font=content.Load<SpriteFont>("Fonts/fonts");
            // Achievement panel, drawn while ParametrosJuego.dibujaLogroActivo is true.
            dibujarLogro = new PintaLogro(font, spriteBatch);
            dibujarLogro.load(content);
            
            #region cargaSynapseContenidos
                // The bonus scenario uses the same base scene as the first stage; only the
                // building scenario uses sceneEdificio.
                if (ControlFases._escenerario == Escenario.nivelBase || ControlFases._escenerario == Escenario.nivelBonus)
            {
                sceneInterface.Submit(sceneBase);
            }
            else
            {
                sceneInterface.Submit(sceneEdificio);
            }
            #region imagenMira

        mira = content.Load<Texture2D>("Scenes/Models/mira");
        mirapeque = content.Load<Texture2D>("Scenes/Models/miraPeque");
        cronometroTexture = content.Load<Texture2D>("Scenes/Models/cronometro");

            #region cargaEnviroment
                environment = content.Load<SceneEnvironment>("Environment/Environment");
            #endregion
            #endregion
            #endregion
              
            dianaMuñecoTexture = content.Load<Texture2D>("Scenes/Models/minidiana2");
            dianaFaltanTexute = content.Load<Texture2D>("Scenes/Models/minidiana1");
            impactos.inicialice(ScreenManager.GraphicsDevice);
            impactos.load(content);
            // Runs after the stage objects were added to _simulacion, so its ray query sees them.
            IniciaColision();
            panelMunicion = new Municion(content, font);
            dibujaPerfect = new Perfect(content);
            controlaFasesJuego.load(content);

            #region Carga sonidos
            // XACT settings, sound bank and wave bank load from files under Content. Update must
            // call engine.Update each frame for cues to advance.
            engine = new AudioEngine("Content\\sound.xgs");
            fxVolumen = engine.GetCategory("Default");
            // Sound effects play at a quarter of the user volume; for example, volumenSonido 0.8
            // gives 0.2.
            fxVolumen.SetVolume(0.25f * ParametrosJuego.volumenSonido);
            soundBank = new SoundBank(engine, "Content\\Sound Bank.xsb");
            waveBank = new WaveBank(engine, "Content\\Wave Bank.xwb");

            // Initial cues; several are replaced by fresh GetCue results before each replay in
            // Update.
            viento = soundBank.GetCue("Ambiente");
            reload = soundBank.GetCue("reload");
            cartucho = soundBank.GetCue("cartucho");
            sinbalas = soundBank.GetCue("sinbalas");
            SonidoDisparo = soundBank.GetCue("sv98");
            cerrojo = soundBank.GetCue("cerrojo");
            logro = soundBank.GetCue("logro");
            #endregion

            // The magazine starts full, so one magazine's worth is taken from the reserve. For
            // example, with the reserve at 40 and maximasBalas at 10, this leaves 30.
            ValoresArma.numeroBalasRecamara -= ValoresArma.maximasBalas;
        }
        /// <summary>
        /// Resets weapon, figure count and timer for a new stage, then shows the scene for the
        /// given number: 1 is the base scene and any other value the building scene. The timer and
        /// level logic read the static ControlFases._escenerario, not the parameter, so callers set
        /// the scenario first.
        /// </summary>
        public void CambiaScenario(int escenerario)
        {
            // Multiplier, figure count and ammunition all start over. The reserve is set to 40
            // minus one full magazine, matching LoadContent.
            multiplicador = 1;
            totalMuñecosTirados = 21;
            ValoresArma.sinBalas = false;
            ValoresArma.balasCargador = ValoresArma.maximasBalas;
            ValoresArma.numeroBalasRecamara = 40;
            ValoresArma.numeroBalasRecamara -= ValoresArma.maximasBalas;
            ValoresArma.cargaRealizada = false;
            ValoresArma.sonidoCerrojo = false;
            panelMunicion.cargadoresPinta = ValoresArma.maximosCargadores;
            jugador.resetJugador();
            // A bonus stage grants one extra life and uses the shorter bonus timer with a
            // 10-second alert.
            if (ControlFases._escenerario == Escenario.nivelBonus)
            {
                jugador.vidas++;
                timeFase = tiempoFaseBonus;
                segundosAlerta = 11;
            }
            else
            {
                timeFase = tiempoFaseNormal;
                segundosAlerta = 31;
                // Every non-bonus stage change counts as a new level, and five levels make a
                // round. For example, level 5 becomes 6, which is over 5, so the round goes up and
                // the level returns to 1.
                ParametrosJuego.level++;
                if (ParametrosJuego.level > 5)
                {
                    ParametrosJuego.ronda++;
                    ParametrosJuego.level = 1;
                }

            }
            #region Cambio de escenarios
            // Clearing the scene interface removes what was submitted before, so only the chosen
            // scene is rendered.
            if (escenerario == 1)
            {
                sceneInterface.Clear();
                sceneInterface.Submit(sceneBase);
            }
            else
            {
                sceneInterface.Clear();
                sceneInterface.Submit(sceneEdificio);
            }
            #endregion
          // Calls the base screen's LoadContent, not this class's override, so assets are not
          // reloaded.
          base.LoadContent();
        }
        /// <summary>
        /// Resets the shared statics so the next session starts at round 1, level 1, with 3 lives
        /// and a full weapon. It then releases scenes, particles, cameras, content, physics,
        /// lighting and audio.
        /// </summary>
        public override void UnloadContent()
        {
            // These values live in static classes and outlive this screen, so they must be
            // restored here.
            ParametrosJuego.level = 1;
            ParametrosJuego.ronda = 1;
            ParametrosJuego.sonidoLogro = true;
            ParametrosJuego.dibujaLogroActivo = false;
            jugador.vidas = 3;

            jugador.resetJugador();
            ValoresArma.numeroBalasRecamara = 40;
            ValoresArma.sinBalas = false;
            ValoresArma.balasCargador = ValoresArma.maximasBalas;
            ValoresArma.cargaRealizada = false;
            ValoresArma.sonidoCerrojo = false;

            pintaScore = null;
            controlaFasesJuego = null;
            hierva = null;
            skybox = null;
            graphics = null;
            spriteBatch = null;
            hiervaTextura = null;
            mira = null;
            mirapeque = null;
            impactos = null;
            alphaFx = null;
            sampleState = null;
            boneTransformsHierba = null;
            font = null;
            fundido = null;
            randomNumer = null;

           
            // Scenes are disposed before content.Unload and the lighting teardown below.
            sceneBase.Dispose();
            sceneBase = null;
            sceneEdificio.Dispose();
            sceneEdificio = null;
            ScreenManager.Game.Components.Remove(impactosParticulas);
            impactosParticulas = null;
            panelMunicion = null;
            dibujaPerfect = null;

           
            
            viento.Dispose();
            viento= null;

            cronometroTexture = null;
            dianaMuñecoTexture = null;
            dianaFaltanTexute = null;

            // Removes all registered cameras so the next constructor can add "camara" again.
            RRManagerCamara.BorraCamaras();
            contentRepository.Clear();
            contentRepository.Dispose();
            content.Unload();

            #region synapseActivo
            // The scene interface is unloaded, then the physics bodies and scene objects are
            // cleared, then the lighting manager and frame buffers are unloaded.
            sceneInterface.Unload();
            _simulacion.RigidBodies.Clear();
            _simulacion = null;
            sceneInterface.ObjectManager.Clear();
           
            sceneInterface = null;
            lightingSystemManager.Unload();
            lightingSystemManager = null;
            frameBuffers.Unload();
            frameBuffers = null;
            sceneState = null;
            environment.Dispose();
            environment = null;
            #endregion

            #region Faseslimpiar
            _fase1 = null;
            _fase2 = null;
            _faseBonus = null;
            #endregion
            engine.Dispose();
            engine = null;
            soundBank.Dispose();
            soundBank = null;
            waveBank.Dispose();
            waveBank = null;
            falloJugadorDisparos = 0;
            mesangeEresMalo = false;
            alfaMensageEresMalo=0;
            pintaMensageEresMalo = false;
            enciendeMensageEresMalo = false;
            // Empties DigitalRune's resource pools so pooled objects from this session are not
            // kept.
            DigitalRune.ResourcePool.ClearAll();
            base.UnloadContent();
            // Forces a garbage collection after all references above were dropped.
            GC.Collect();
        }

        #region Update and Draw
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {

            // False is passed for coveredByOtherScreen so the base screen does not transition off
            // while a pause menu covers it. The real value still drives pauseAlpha below.
            base.Update(gameTime, otherScreenHasFocus, false);

            // In trial mode, reaching level 4 raises mensajeCompraFinalDemo and shows the
            // trial-end screen. The block below then opens the pause menu and lowers the flag on
            // the next active frame.
            if (Guide.IsTrialMode && ParametrosJuego.level == 4 && !ParametrosJuego.mensajeCompraFinalDemo)
            {
                ParametrosJuego.mensajeCompraFinalDemo = true;
                ScreenManager.AddScreen(new PruebaJuegoTerminado(), MandoJugador);
            }

            // Keeps the ambient sound running by restarting it whenever it has stopped.
            if (!viento.IsPlaying)
            {
                viento.Play();
            }
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // The scene interface update must see this frame's camera view.
            if (!sceneInterface.Editor.EditorAttached)
            {
                view = RRManagerCamara.CamaraActiva.view;
            }

            // Update scene (this calls renderManager.Update)
            sceneInterface.Update(gameTime);



            // The pause fade moves 1/32 per frame, so going from clear to full takes 32 frames,
            // about half a second at 60 frames per second.
            if (coveredByOtherScreen)
                pauseAlpha = Math.Min(pauseAlpha + 1f / 32, 1);
            else
                pauseAlpha = Math.Max(pauseAlpha - 1f / 32, 0);

            // Records that the system guide was opened; only setting the flag is done here.
            if (Guide.IsVisible)
            {
                ParametrosJuego.guiaAbierta = true;
            }


            // Gameplay runs only while this screen is active, so a pause or menu screen on top
            // freezes it.
            if (IsActive)
            {
                #region desbloqueoLogroMetralleta
                // In perfect mode at level 3, outside trial mode, weapon entry 3 changes from 1 to
                // 0 and the achievement panel is shown with text "m82a1".
                if (ParametrosJuego.level == 3 && ParametrosJuego.modoPerfectChot && ParametrosJuego.armasBloqueadas[3]==1 &&!Guide.IsTrialMode)
                {
                    ParametrosJuego.armasBloqueadas[3] = 0;
                    dibujarLogro.textoLogro = "m82a1";
                    ParametrosJuego.dibujaLogroActivo = true;
                }
                #endregion
                #region desbloqueoLogroAk
                // In normal mode during round 2, outside trial mode, weapon entry 2 changes from 1
                // to 0 and the achievement panel is shown with text "sv98".
                if (ParametrosJuego.ronda == 2 && !ParametrosJuego.modoPerfectChot && ParametrosJuego.armasBloqueadas[2] == 1 && !Guide.IsTrialMode)
                {
                    ParametrosJuego.armasBloqueadas[2] = 0;
                    ParametrosJuego.dibujaLogroActivo = true;
                    dibujarLogro.textoLogro = "sv98";
                }
                #endregion
                #region mensageComprarFinalDemo

                // Second step of the trial-end sequence started at the top of Update: the pause
                // menu is opened once and the flag is lowered.
                if (ParametrosJuego.mensajeCompraFinalDemo)
                {
                    
                    ParametrosJuego.mensajeCompraFinalDemo = false;
                    ScreenManager.AddScreen(new MenuPause(), MandoJugador);
                }
                #endregion

                if (!gameOver)
                {
                    // The achievement sound plays once per activation, because sonidoLogro is
                    // lowered before playing; the panel keeps updating while dibujaLogroActivo is
                    // true.
                    if (ParametrosJuego.dibujaLogroActivo)
                    {
                        if (ParametrosJuego.sonidoLogro)
                        {
                            ParametrosJuego.sonidoLogro = false;
                             logro =soundBank.GetCue("logro");
                             if (!logro.IsPlaying)
                             {
                                 logro.Play();
                             }
                        }
                        dibujarLogro.update(gameTime);
                    }

                    #region updates
                    // A completed reload refills the magazine from the reserve. For example, with
                    // maximasBalas 10, 3 rounds left and 30 in reserve, the magazine becomes 10
                    // and the reserve 23. With 4 in reserve, the magazine becomes 4 and the
                    // reserve goes to -3, which the clamp raises to 0.
                    panelMunicion.update(gameTime);
                    if (ValoresArma.cargaRealizada)
                    {
                        panelMunicion.cargadoresPinta--;
                        int balasEnCargador = ValoresArma.balasCargador;
                        if (ValoresArma.numeroBalasRecamara >= ValoresArma.maximasBalas)
                        {
                            ValoresArma.balasCargador = ValoresArma.maximasBalas;
                        }
                        else
                        {
                            ValoresArma.balasCargador = ValoresArma.numeroBalasRecamara;
                        }

                        // The amount taken is always the full gap of the old magazine,
                        // maximasBalas minus balasEnCargador, whatever the reserve held.
                        ValoresArma.numeroBalasRecamara -= (ValoresArma.maximasBalas - balasEnCargador);
                        if (ValoresArma.numeroBalasRecamara < 0)
                        {
                            ValoresArma.numeroBalasRecamara = 0;
                        }
                        ValoresArma.cargaRealizada = false;
                        ValoresArma.sinBalas = false;
                    }

                    // The reload sound starts again each frame it has stopped, for as long as
                    // cambioCargado stays set.
                    if (ValoresArma.cambioCargado)
                    {
                        if (!reload.IsPlaying)
                        {
                            reload = soundBank.GetCue("reload");
                            reload.Play();
                        }
                    }
                    // An empty-trigger shot plays the dry-fire sound once, because the flag is
                    // lowered first.
                    if (ValoresArma.disparaSinBalas)
                    {
                        ValoresArma.disparaSinBalas = false;
                        sinbalas = soundBank.GetCue("sinbalas");
                        if (!sinbalas.IsPlaying)
                        {
                            sinbalas.Play();
                        }
                    }
                    // After a bolt-action shot, tiempoSonidoCerrojoEspera counts down in
                    // milliseconds. The bolt sound starts once 200 ms or less remain, and the
                    // casing sound plays when it reaches zero. For example, starting at 1000, the
                    // bolt is heard after about 800 ms and the casing after about 1000 ms.
                    if (ValoresArma.sonidoCerrojo)
                    {
                        tiempoSonidoCerrojoEspera -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                        if (tiempoSonidoCerrojoEspera <= 200)
                        {
                            if (!cerrojo.IsPlaying)
                            {
                                cerrojo = soundBank.GetCue("cerrojo");
                                cerrojo.Play();
                            }
                            if (tiempoSonidoCerrojoEspera <= 0)
                            {
                                ValoresArma.sonidoCerrojo = false;
                                tiempoSonidoCerrojoEspera = 0;
                                cartucho = soundBank.GetCue("cartucho");
                                if (!cartucho.IsPlaying)
                                {
                                    cartucho.Play();
                                }
                            }
                        }
                    }

                    #endregion
                    // Acciones
                    if (jugador.disparo)
                    {
                        #region DisparoSon
                        // Automatic weapons play the shot and casing sounds together. Other
                        // weapons play the shot and arm the bolt timer from
                        // ValoresArma.tiempoSonidoCerrojo.
                        if (ValoresArma.automatico)
                        {
                            SonidoDisparo = soundBank.GetCue(ValoresArma.soinidoDisparo);
                            if (!SonidoDisparo.IsPlaying)
                            {
                                SonidoDisparo.Play();
                            }
                            cartucho = soundBank.GetCue("cartucho");
                            if (!cartucho.IsPlaying)
                            {
                                cartucho.Play();
                            }
                        }
                        else
                        {
                            SonidoDisparo = soundBank.GetCue(ValoresArma.soinidoDisparo);
                            if (!SonidoDisparo.IsPlaying)
                            {
                                SonidoDisparo.Play();
                            }
                            ValoresArma.sonidoCerrojo = true;
                            tiempoSonidoCerrojoEspera = ValoresArma.tiempoSonidoCerrojo;
                        }
                        #endregion

                        // Every shot spends one round; sinBalas is raised when the magazine
                        // reaches zero, which the ammo check in the start state uses.
                        totalDisparoFase++;
                        ValoresArma.balasCargador--;
                        if (ValoresArma.balasCargador == 0 && !ValoresArma.sinBalas)
                        {
                            ValoresArma.sinBalas = true;
                        }

                        // Base and bonus scenarios use the target ray test; the building scenario
                        // uses detectaColisionFase2 in the else branch.
                        if (ControlFases._escenerario == Escenario.nivelBase || ControlFases._escenerario == Escenario.nivelBonus)
                        {
                            detectaColision();

                            // A counted target hit in the base stage, outside the four bonus-round
                            // phases, lowers the count of targets still standing that Draw shows.
                            if (ControlFases._escenerario == Escenario.nivelBase && colision && ControlFases._faseDiana != FasesDianas.bonusRonda1 && ControlFases._faseDiana != FasesDianas.bonusRonda2 && ControlFases._faseDiana != FasesDianas.bonusRonda3 && ControlFases._faseDiana != FasesDianas.bonusRonda4)
                            {
                                #region nO Borrar dianas
                                _fase1.dianasTiradasJugador--;
                                #endregion
                            }

                            #region PUNTOS

                            // Bonus-stage hits get no ring score here; detectaColision adds 100
                            // points for each of them directly.
                            if (ControlFases._escenerario != Escenario.nivelBonus)
                            {
                                #region CALCULO PUNTOSBADTARGET
                                // posicionColision is the hit point in the body's local space,
                                // moved down 1.447 on Y, and its length chooses a ring. A hit at
                                // length 0.30 falls between 0.2844488 and 0.3290843 and scores
                                // 400. Any length under 0.06548699 scores 1000.
                                int puntos = 0;
                                // A counted hit with a length of 0.4624664 or more matches no
                                // band. It scores 0 but still goes through the non-perfect path,
                                // which resets the multiplier and costs a life in perfect mode.
                                float magnitudPosicionColision = posicionColision.Length();
                                if (colision)
                                {
                                    if (magnitudPosicionColision < 0.4624664 && magnitudPosicionColision > 0.4190925)
                                    {
                                        puntos = 100;
                                        posicionColision = Vector3.Zero;
                                        falloJugadorDisparos++;

                                    }
                                    if (magnitudPosicionColision < 0.4190926 && magnitudPosicionColision > 0.3733588)
                                    {
                                        puntos = 200;
                                        posicionColision = Vector3.Zero;
                                        falloJugadorDisparos++;

                                    }
                                    if (magnitudPosicionColision < 0.3733589 && magnitudPosicionColision > 0.3290843)
                                    {
                                        puntos = 300;
                                        posicionColision = Vector3.Zero;
                                        falloJugadorDisparos++;

                                    }
                                    if (magnitudPosicionColision < 0.3290844 && magnitudPosicionColision > 0.2844488)
                                    {
                                        puntos = 400;
                                        posicionColision = Vector3.Zero;
                                        falloJugadorDisparos++;

                                    }
                                    if (magnitudPosicionColision < 0.2844489 && magnitudPosicionColision > 0.2424692)
                                    {
                                        puntos = 500;
                                        posicionColision = Vector3.Zero;
                                        falloJugadorDisparos++;

                                    }
                                    if (magnitudPosicionColision < 0.2424693 && magnitudPosicionColision > 0.2023328)
                                    {
                                        puntos = 600;
                                        posicionColision = Vector3.Zero;
                                        falloJugadorDisparos++;

                                    }
                                    if (magnitudPosicionColision < 0.2023329 && magnitudPosicionColision > 0.1570185)
                                    {
                                        puntos = 700;
                                        posicionColision = Vector3.Zero;
                                        falloJugadorDisparos++;

                                    }
                                    if (magnitudPosicionColision < 0.1570186 && magnitudPosicionColision > 0.1083627)
                                    {
                                        puntos = 800;
                                        posicionColision = Vector3.Zero;
                                        falloJugadorDisparos++;

                                    }
                                    if (magnitudPosicionColision < 0.1083628 && magnitudPosicionColision > 0.06548698)
                                    {
                                        puntos = 900;
                                        posicionColision = Vector3.Zero;
                                        falloJugadorDisparos = 0;

                                    }
                                    // Only the centre band sets the Perfect text, and it also
                                    // clears the weak-shot counter, as the 900 band does.
                                    if (magnitudPosicionColision < 0.06548699)
                                    {
                                        puntos = 1000;
                                        posicionColision = Vector3.Zero;
                                        dibujaPerfect.textoActivo=true;
                                        pintaPerfect = true;
                                        falloJugadorDisparos = 0;

                                    }

                                    // The first 1000 after any other result keeps multiplicador at
                                    // 1. Each further consecutive 1000 raises it, so three
                                    // perfects in a row add 1000, 2000 and 3000.
                                    if (puntos == 1000)
                                    {//aumentarPorPerfects sucesivos
                                        //supone que el jugador esta disparando perfects seguidos
                                        if (puntosAnteriores == 1000)
                                        {
                                            multiplicador++;
                                            
                                        }
                                        puntosAnteriores = puntos;
                                    }
                                    else
                                    {
                                        // In perfect mode, any counted hit that is not a 1000
                                        // costs a life, and reaching zero lives ends the game.
                                        if (ParametrosJuego.modoPerfectChot && ControlFases._escenerario != Escenario.nivelBonus)
                                        {
                                            jugador.vidas--;
                                        }
                                        if (jugador.vidas == 0)
                                        {
                                            gameOver = true;
                                        }
                                        multiplicador = 1;
                                        puntosAnteriores = puntos;
                                    }
                                }
                                else
                                {
                                    // A shot where colision stays false breaks the streak and
                                    // counts as a weak shot.
                                    falloJugadorDisparos++;
                                    puntos = 0;
                                    puntosAnteriores = 0;
                                    multiplicador = 1;
                                }

                                // Points are weighted by the current multiplier. For example, 400
                                // at x1 adds 400.
                                scoreJugador += puntos * multiplicador;
                                puntos = 0;
                            }
                            #endregion
                            #endregion
                        }
                        else//fase 2
                        {
                            #region PUNTOS2
                            // Building-stage scoring: a head hit is worth 1000 and feeds the same
                            // streak multiplier, while any other figure hit is worth 100 and, in
                            // perfect mode, costs a life.
                            int puntos = 0;

                            detectaColisionFase2();
                            if (colision)
                            {
                                //comprobacion de colision con cabeza
                                if (_disparoCabeza)
                                {
                                    puntos = 1000;
                                }
                                else
                                {
                                    if (ParametrosJuego.modoPerfectChot)
                                    {
                                        if (ControlFases._escenerario != Escenario.nivelBonus)
                                        {
                                            jugador.vidas--;
                                        }
                                        if (jugador.vidas == 0)
                                        {
                                            gameOver = true;
                                        }
                                    }
                                    puntos = 100;
                                }

                                if (puntos == 1000)
                                {
                                    //aumentarPorPerfects sucesivos
                                    //supone que el jugador esta disparando perfects seguidos
                                    if (puntosAnteriores == 1000)
                                    {
                                        multiplicador++;
                                    }
                                    puntosAnteriores = puntos;
                                }
                                else
                                {
                                    //reseteamos
                                    multiplicador = 1;
                                    puntosAnteriores = puntos;
                                }
                            }
                            else
                            {
                                puntos = 0;
                                puntosAnteriores = 0;
                                multiplicador = 1;
                            }

                            scoreJugador += puntos * multiplicador;
                            puntos = 0;
                            #endregion
                        }

                    }

                    #region updates Fisica synapes
                    // Physics advances by the frame's elapsed seconds, after the shot was resolved
                    // against the bodies' current poses.
                    _simulacion.Update(elapsedTime);
                    #endregion

                    #region updateFases
                    if (ControlFases._escenerario == Escenario.nivelBase)
                    {
                        // Base-stage logic runs only while the stage is started. When it reports
                        // fin it is parked in espera and the score screen is requested, once.
                        if (_fase1.estatoFase1 == estadoFase1.start)
                        {
                            _fase1.Update(elapsedTime, gameTime);
                        }
                        else
                        {
                            if (_fase1.estatoFase1 == estadoFase1.fin)
                            {
                                _fase1.estatoFase1 = estadoFase1.espera;
                                ControlFases._estadoFaseActual = EstadoFase.bonusScore;
                            }
                        }
                    }
                    else if (ControlFases._escenerario == Escenario.nivelEdificio)
                    {
                        // The building stage updates every active frame, with no state gate.
                        _fase2.Update(elapsedTime, gameTime, sceneInterface);
                    }

                    // The bonus stage updates only while its state is activo.
                    if (ControlFases._escenerario == Escenario.nivelBonus && _faseBonus._estadosBono == EstadoBonos.activo)
                    {
                        _faseBonus.update(gameTime);
                    }
                    // When the bonus stage reports inactivo, the score screen is requested once:
                    // the state is parked in espera so this block does not repeat.
                    if (_faseBonus._estadosBono == EstadoBonos.inactivo)
                    {
                        ControlFases._estadoFaseActual = EstadoFase.bonusScore;
                        totalDisparoFase = 0;
                        _faseBonus._estadosBono = EstadoBonos.espera;
                    }
                    #endregion

                    #region ControlFase
                    #region transmisionFundidoEntreEscenarios
                    // negro is the fully black moment of a transition. The bonus-panel score is
                    // added, the phase is advanced, and then the next scenario's objects are
                    // rebuilt in the cleared simulation and scene.
                    if (ControlFases._estadoFaseActual == EstadoFase.negro)
                    {
                        scoreJugador += pintaScore.scoreBonus;
                        _faseBonus.resetEstadoLatas();
                        pintaScore.scoreBonus = 0;
                        // Must come before the checks below, which read the _faseDiana value it
                        // produces.
                        controlaFasesJuego.cambiaFase();
                        if (ControlFases._faseDiana != FasesDianas.fin)
                        {
                            // reinicia sends play back to the base scenario with all targets
                            // raised. CambiaScenario still counts it as a new level.
                            if (ControlFases._faseDiana == FasesDianas.reinicia)
                            {
                                _faseBonus._estadosBono = EstadoBonos.activo;

                                _simulacion.RigidBodies.Clear();
                                sceneInterface.ObjectManager.Clear();
                                //reinicio real, desde el principio, total reset                        
                               
                                ControlFases._escenerario = Escenario.nivelBase;
                                ControlFases._faseDiana = FasesDianas.LevantaTodas;
                                // The scenario is set before CambiaScenario, because that method
                                // reads the static scenario to choose between bonus and normal
                                // timing.
                                CambiaScenario(1);
                                _fase1.AñadeObjetosEscena(sceneInterface, _simulacion);
                            }
                            else if (ControlFases._faseDiana == FasesDianas.bonusRonda1 || ControlFases._faseDiana == FasesDianas.bonusRonda2 || ControlFases._faseDiana == FasesDianas.bonusRonda3 || ControlFases._faseDiana == FasesDianas.bonusRonda4)
                            {
                                _simulacion.RigidBodies.Clear();
                                sceneInterface.ObjectManager.Clear();
                                ControlFases._escenerario = Escenario.nivelBonus;

                                _faseBonus._estadosBono = EstadoBonos.activo;
                                _faseBonus.Nuevafase(sceneInterface);
                                CambiaScenario(1);
                                _faseBonus.AñadeObjetosEscena(sceneInterface, _simulacion);
                                
                            }
                            else
                            {
                                // Any other phase continues the base stage: its objects are added
                                // again while the Fase1 instance keeps its own state.
                                _faseBonus._estadosBono = EstadoBonos.activo;
                                _simulacion.RigidBodies.Clear();
                                sceneInterface.ObjectManager.Clear();
                                //se recarga la escena sin recargar la clase de la fase, manteniendo el estado actual en el que estaba 
                                ControlFases._escenerario = Escenario.nivelBase;
                                CambiaScenario(1);
                                _fase1.AñadeObjetosEscena(sceneInterface, _simulacion);
                            }

                        }
                        else
                        {
                            // A finished target phase moves play to the building scenario and
                            // scene.
                            _simulacion.RigidBodies.Clear();
                            sceneInterface.ObjectManager.Clear();
                            ControlFases._escenerario = Escenario.nivelEdificio;
                            CambiaScenario(2);
                            _fase2.AñadeObjetosEscena(sceneInterface, _simulacion);
                        }

                        // Bullet holes from the old scenario are removed, and the phase state
                        // moves on so this block runs only once per transition.
                        impactos.borraTodosImpactos();
                        ControlFases._estadoFaseActual = EstadoFase.transicionVisible;
                    }
                    #endregion


                    // The countdown, stage-clear and game-over checks apply only while the phase
                    // state is start.
                    if (ControlFases._estadoFaseActual == EstadoFase.start)
                    {
                        timeFase -= gameTime.ElapsedGameTime;
                        #region CambioModoJuego
                        // Clearing the building stage goes to the score screen and shortens the
                        // next timers. A normal time of 2:00 has 0 seconds, which is below 5, so
                        // it becomes 1:55; 1:55 then becomes 1:50.
                        if (ControlFases._escenerario == Escenario.nivelEdificio && totalMuñecosTirados <= 0)
                        {
                            _fase1.estatoFase1 = estadoFase1.espera;

                            totalDisparoFase = 0;
                            ControlFases._estadoFaseActual = EstadoFase.bonusScore;

                            int segundoControl = tiempoFaseNormal.Seconds;
                            int minutoControl = tiempoFaseNormal.Minutes;
                            if (segundoControl >= 5)
                            {
                                segundoControl -= 5;
                            }
                            else
                            {
                                segundoControl = 55;
                                minutoControl--;
                                if (minutoControl < 0)
                                {
                                    minutoControl = 0;
                                }
                            }

                            tiempoFaseNormal = new TimeSpan(0, minutoControl, segundoControl);


                            // Bonus time falls by 2 seconds per clear while it is above 24: 40,
                            // 38, and so on to 26, then 24, which stays at 24.
                            int segundoControlBonus = tiempoFaseBonus.Seconds;
                            if (segundoControlBonus > 24)
                            {
                                segundoControlBonus -= 2;
                            }
                            else
                            {
                                segundoControlBonus = 24;
                            }
                            tiempoFaseBonus = new TimeSpan(0, 0, segundoControlBonus);


                        }
                        #endregion
                        #region ControlBalasGastadas y Fin de Juego (gameOver)
                        // With the magazine empty, targets or figures still standing and no
                        // reserve left, the game ends and the ammo panel is emptied.
                        if ((ValoresArma.sinBalas && ControlFases._escenerario == Escenario.nivelBase && _fase1.dianasTiradasJugador > 0) || (ValoresArma.sinBalas && ControlFases._escenerario == Escenario.nivelEdificio && totalMuñecosTirados > 0))
                        {
                            if (ValoresArma.numeroBalasRecamara == 0)
                            {
                                panelMunicion.cargadoresPinta = 0;
                                gameOver = true;
                                ValoresArma.cargaRealizada = false;
                                ValoresArma.sinBalas = true;
                            }
                        }

                        // TimeSpan truncates toward zero, so both parts read 0 once less than one
                        // second remains. For example, 0.7 s passes this test, so the stage ends
                        // just before the display shows 00:00.
                        if (timeFase.Minutes == 0 && timeFase.Seconds == 0)
                        {
                            //GameOver no ha podido tirar todas las dianas
                            if (ControlFases._escenerario == Escenario.nivelBase)
                            {
                                gameOver = true;
                            }
                            if (ControlFases._escenerario == Escenario.nivelBonus)
                            {
                                ControlFases._estadoFaseActual = EstadoFase.bonusScore;
                                totalDisparoFase = 0;
                                _faseBonus.resetEstadoLatas();

                                _faseBonus._estadosBono = EstadoBonos.espera;
                            }
                            if (ControlFases._escenerario == Escenario.nivelEdificio)
                            {
                                gameOver = true;
                            }
                        }
                        #endregion
                    }

                    #endregion
                    // Free camera is switched off every frame.
                    jugador.camaraLibre = false;
                    // During the score screen and fades, the projection is fixed and player input
                    // is not processed, so the player cannot aim or fire.
                    if (ControlFases._estadoFaseActual == EstadoFase.bonusScore || ControlFases._estadoFaseActual == EstadoFase.fundido || ControlFases._estadoFaseActual == EstadoFase.negro)
                {
                    camara.projection = Matrix.CreatePerspectiveFieldOfView(1f, 1f, camara.NearPlane, 20000f);
                    pintaMiral = false;

                }
                    else
                    {
                        jugador.update(gameTime, MandoJugador);
                    }

                    // Copied every frame so Draw renders with the active camera's latest
                    // projection.
                    projection = RRManagerCamara.CamaraActiva.projection;

                    if (particulasActiva)
                    {
                        updateImpacParticulas();
                    }

                    if (ControlFases._estadoFaseActual == EstadoFase.bonusScore)
                    {
                        pintaScore.Update(gameTime);
                    }

                    // XACT needs engine.Update each frame to advance cues; this gameplay branch
                    // returns straight after it.
                    engine.Update();
                    return;

                }
                else
                {
                    // Game over counts down from the 10 seconds in tiempoGameOver. It leaves when
                    // the seconds part reaches 0, about nine seconds later, or earlier when A or
                    // Start is pressed.
                    tiempoGameOver -= gameTime.ElapsedGameTime;
                    
                    if ((tiempoGameOver.Seconds==0)|| (GamePad.GetState(MandoJugador).Buttons.A==ButtonState.Pressed)||(GamePad.GetState(MandoJugador).Buttons.Start==ButtonState.Pressed) )
                    {
                       

                        // Outside trial mode, the score is recorded only for the right profile.
                        // With nobody signed in, a stored name other than "Guest" is changed to
                        // "Guest" and nothing is saved; a stored "Guest" is recorded and saved.
                        // With a signed-in gamer, data is saved only when that gamertag equals the
                        // stored name.
                        if (!Guide.IsTrialMode)
                        {

                        ParametrosJuego.signedJugador = Gamer.SignedInGamers[ParametrosJuego.mandoDelJugador];

                        if (ParametrosJuego.signedJugador == null)
                        {
                            ParametrosJuego.GamerTagPermitidoP2P = false;
                            if (ParametrosJuego.NombreGamertagJugador != "Guest")
                            {
                                ParametrosJuego.NombreGamertagJugador = "Guest";
                            }
                            else
                            {
                                introduceDatosJugador();
                                Game1.saveDevice.Save("Perfect Shooting Training Camp", "Perfect Shooting Training Camp", Game1.salvaDatosJuego);
                            }
                        }
                        else
                        {

                            if (ParametrosJuego.signedJugador.Gamertag == ParametrosJuego.NombreGamertagJugador)
                            {
                                introduceDatosJugador();
                                Game1.saveDevice.Save("Perfect Shooting Training Camp", "Perfect Shooting Training Camp", Game1.salvaDatosJuego);
                            }
                            else
                            {
                                ParametrosJuego.GamerTagPermitidoP2P = false;
                            }

                        }
                        }

                        // The player and lives are reset before the loading screen replaces this
                        // screen with the start and menu screens.
                        jugador.resetJugador();

                        

                        LoadingScreen.Load(ScreenManager, false, null, new GameScreen[]{new PressStart(), new MenuJuego()});
                        jugador.vidas = 3;



                    }
                }



            }
        }

        /// <summary>
        /// Graba en base de datos de manera local
        /// </summary>
        public void introduceDatosJugador()
        {
             #region grabacionBBDDlocalYPC

             // Online entries are made only for a name other than "Guest", and only when the score
             // service exists and sharing is allowed. Table 1 is used for perfect mode and table 0
             // for normal mode.
             DalriNo.TopScoreEntry score;
             if (ParametrosJuego.NombreGamertagJugador != "Guest")
             {
                 score = new DalriNo.TopScoreEntry(ParametrosJuego.NombreGamertagJugador, scoreJugador, ParametrosJuego.ronda, ParametrosJuego.level, (int)ValoresArma.armaActualJugador);
                 if (ParametrosJuego.modoPerfectChot)
                 {
                     if (ParametrosJuego.mScores != null && ParametrosJuego.GamerTagPermitidoP2P && ParametrosJuego.compartirPuntuaciones)
                     {
                         ParametrosJuego.mScores.addEntry(1, score, ParametrosJuego.mSyncManager);
                     }
                 }
                 else
                 {
                     if (ParametrosJuego.mScores != null && ParametrosJuego.GamerTagPermitidoP2P && ParametrosJuego.compartirPuntuaciones)
                     {
                         ParametrosJuego.mScores.addEntry(0, score, ParametrosJuego.mSyncManager);
                     }
                 }
             }

             // The current player's weapon-lock values are copied into jugador1. The shared list
             // is then rebuilt with jugador1 first, followed by other players' entries in their
             // old order, up to 10 in total.
             ParametrosJuego.jugador1.nombreJugador = ParametrosJuego.NombreGamertagJugador;
             ParametrosJuego.jugador1.arma1 = ParametrosJuego.armasBloqueadas[0];
             ParametrosJuego.jugador1.arma2 = ParametrosJuego.armasBloqueadas[1];
             ParametrosJuego.jugador1.arma3 = ParametrosJuego.armasBloqueadas[2];
             ParametrosJuego.jugador1.arma4 = ParametrosJuego.armasBloqueadas[3];
             List<ArmasDesbloqueadas> armasEnLista = new List<ArmasDesbloqueadas>();
             armasEnLista.AddRange(ParametrosJuego.armasDesbloqueadasJugadores);
             ParametrosJuego.armasDesbloqueadasJugadores.Clear();
             ParametrosJuego.armasDesbloqueadasJugadores.Add(ParametrosJuego.jugador1);
             if (armasEnLista.Count > 0)
             {
                 for (int i = 0; i < armasEnLista.Count; i++)
                 {
                     // Entries with the same name as jugador1 are dropped, so each name appears
                     // once.
                     if (armasEnLista[i].nombreJugador != ParametrosJuego.jugador1.nombreJugador)
                     {
                         if (ParametrosJuego.armasDesbloqueadasJugadores.Count < 10)
                         {
                             ParametrosJuego.armasDesbloqueadasJugadores.Add(armasEnLista[i]);
                         }
                     }
                 }
                 armasEnLista.Clear();
             }
             armasEnLista = null;

             // The local tables are kept sorted by descending score and capped at 10. The new
             // entry goes before the first entry with a lower score; for example, 600 into [900,
             // 500, 200] gives [900, 600, 500, 200]. An equal score goes after the existing one.
             datoTablaLocal dato = new datoTablaLocal();
             dato.nombre = ParametrosJuego.NombreGamertagJugador;
             dato.puntuacion = scoreJugador;
             dato.level = ParametrosJuego.level;
             dato.ronda = ParametrosJuego.ronda;
             dato.arma = (int)ValoresArma.armaActualJugador;
             if (!ParametrosJuego.modoPerfectChot)
             {
                 if (ParametrosJuego.ScoreLocal.Count == 0)
                 {
                     ParametrosJuego.ScoreLocal.Add(dato);
                 }
                 else
                 {
                     for (int i = 0; i < ParametrosJuego.ScoreLocal.Count; i++)
                     {
                         if (ParametrosJuego.ScoreLocal[i].puntuacion < scoreJugador)
                         {
                             ParametrosJuego.ScoreLocal.Insert(i, dato);
                             // Inserting into a full table of 10 pushes the lowest entry to index
                             // 10, which is then removed.
                             if (ParametrosJuego.ScoreLocal.Count > 10)
                             {
                                 ParametrosJuego.ScoreLocal.RemoveAt(10);
                             }
                             return;
                         }
                     }
                     // If no stored score is lower, the entry is appended only while the table has
                     // room.
                     if (ParametrosJuego.ScoreLocal.Count < 10)
                     {
                         ParametrosJuego.ScoreLocal.Add(dato);
                     }
                 }
             }
             else
             {
                 // The perfect-mode table follows the same insertion and capping rules.
                 if (ParametrosJuego.ScoreLocalPerfecShot.Count == 0)
                 {
                     ParametrosJuego.ScoreLocalPerfecShot.Add(dato);
                 }
                 else
                 {
                     for (int i = 0; i < ParametrosJuego.ScoreLocalPerfecShot.Count; i++)
                     {
                         if (ParametrosJuego.ScoreLocalPerfecShot[i].puntuacion < scoreJugador)
                         {
                             ParametrosJuego.ScoreLocalPerfecShot.Insert(i, dato);
                             if (ParametrosJuego.ScoreLocalPerfecShot.Count > 10)
                             {
                                 ParametrosJuego.ScoreLocalPerfecShot.RemoveAt(10);
                             }
                             return;
                         }
                     }
                     if (ParametrosJuego.ScoreLocalPerfecShot.Count < 10)
                     {
                         ParametrosJuego.ScoreLocalPerfecShot.Add(dato);
                     }

                 }
             }
             #endregion
        }

        /// <summary>
        /// Opens the pause menu on the pause input, or when the controlling pad was connected last
        /// frame and is now disconnected.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            
            MandoJugador = (PlayerIndex)ControllingPlayer;
            GamePadState pad = input.CurrentGamePadStates[(int)MandoJugador];
            bool gamePadDisconnected = !pad.IsConnected && input.GamePadWasConnected[(int)MandoJugador];

            if (input.IsPauseGame((PlayerIndex)ControllingPlayer) || gamePadDisconnected)
            {

                ScreenManager.AddScreen(new MenuPause(), MandoJugador);
            }
        }
        
        /// <summary>
        /// Called once per Update frame while particulasActiva is true. Each call emits one
        /// motionless particle at posicionParticulas, and after the sixth the burst stops and the
        /// counter is reset.
        /// </summary>
        public void updateImpacParticulas()
        {
            #region updateParticulasSistemasImpacto
            impactosParticulas.AddParticle(posicionParticulas, new Vector3(0f, 0f, 0f));
                numeroDePArticulas++;
            if (numeroDePArticulas > 5)
            {
                numeroDePArticulas = 0;
                particulasActiva = false;
            }
            #endregion
        }

        /// <summary>
        /// Until the splash screen is done, only the base screen draws. After that the lit scene is
        /// rendered, then decals, the crosshair, the HUD, transitions, the pause fade and
        /// achievements, in that order.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
     
            if (!SplashScreenGameComponent.DisplayComplete)
            {
                base.Draw(gameTime);
                return;
            }

            // draw scene from camera perspective.
            sceneState.BeginFrameRendering(view, projection, gameTime, environment, frameBuffers,true);
            // assign scene state ot scene interface
            sceneInterface.BeginFrameRendering(sceneState);

            // The sky is drawn inside the frame but before the render manager, so the lit scene
            // draws over it. Frame rendering ends in the reverse order it began: scene interface
            // first, then scene state.
            RenderSky(sceneState);
            // Draw scene.
            sceneInterface.RenderManager.Render();
            // disable scene interface after our render loop
            sceneInterface.EndFrameRendering();

            // disable scene state after our render loop
            sceneState.EndFrameRendering();

              // Decals are drawn after the 3D scene, using that frame's view and projection.
              impactos.renderImpactos(ScreenManager.GraphicsDevice, gameTime, (Matrix)sceneState.Projection, (Matrix)sceneState.View);
              // A head shot recorded by the Update of this frame shows the Perfect text once, and
              // the flag is cleared here.
              if (_disparoCabeza)
              {
                  dibujaPerfect.textoActivo = true;
                  _disparoCabeza = false;
                  pintaPerfect = false;
              }
              dibujaPerfect.draw(spriteBatch, ScreenManager.GraphicsDevice, pintaPerfect);

              // The full-screen scope covers 1280×720. The small crosshair is 20 pixels at (630,
              // 349), so its centre is (640, 359), the middle of the screen.
              if (pintaMiral)
              {
                  spriteBatch.Begin();
                  spriteBatch.Draw(mira, new Rectangle(0, 0, 1280, 720), Color.White);
                  spriteBatch.End();
              }
              else
              {

                  spriteBatch.Begin();
                  spriteBatch.Draw(mirapeque, new Rectangle(630, 349, 20, 20), Color.White);
                  spriteBatch.End();
              }

            spriteBatch.Begin();

            //pintado de la fase
            if (ControlFases._escenerario == Escenario.nivelEdificio)
            {
                // The building stage shows the figures left and the base stage shows the targets
                // left; the bonus stage shows neither.
                spriteBatch.Draw(dianaMuñecoTexture, new Rectangle(576, 590, 128, 64), Color.White);
                spriteBatch.DrawString(font, totalMuñecosTirados.ToString(), new Vector2(654, 610), Color.White, 0f, Vector2.Zero, 1.5f, SpriteEffects.None, 1f);

            }

            if (ControlFases._escenerario != Escenario.nivelBonus && ControlFases._escenerario != Escenario.nivelEdificio)
            {
                spriteBatch.Draw(dianaFaltanTexute, new Rectangle(576, 590, 128, 64), Color.White);
                spriteBatch.DrawString(font, _fase1.dianasTiradasJugador.ToString(), new Vector2(654, 610), Color.White, 0f, Vector2.Zero, 1.5f, SpriteEffects.None, 1f);


            }
            // Stopwatch icon behind the timer text.
            spriteBatch.Draw(cronometroTexture, new Rectangle(592, 6, 96, 96), Color.White);

            #region controlColores tiempo

            // With segundosAlerta 31, the alert covers 0:30 down to 0:00. The flash clock advances
            // only while the alert is on.
            if (timeFase.Seconds < segundosAlerta && timeFase.Minutes == 0)
            {

                tiempoInterminete += gameTime.ElapsedGameTime;
                if (tiempoInterminete.TotalSeconds > 1)
                {
                    tiempoInterminete = new TimeSpan(0, 0, 0);
                }

                colorTiempo = Color.Red;

            }
            else
            {
                colorTiempo = Color.White;
            }
            #endregion
                // Minutes and seconds are drawn zero-padded, such as "01:25".
                timePinta = timeFase.Minutes.ToString("00") + ":" + timeFase.Seconds.ToString("00");
                anchoTimePinta = font.MeasureString(timePinta);


            // Each character is drawn separately at a fixed 14-pixel step from x = 605, so the
            // digits do not shift as their widths change. In the alert, the text is red during the
            // second half of each second and yellow during the first.
            if (colorTiempo == Color.Red)
            {
                if (tiempoInterminete.Milliseconds > 500)
                {
                    for (int i = 0; i < timePinta.Length; i++)
                    {
                        spriteBatch.DrawString(font, timePinta[i].ToString(), new Vector2(605 + i * 14, 50f), colorTiempo);
                    }
                }
                else
                {
                    for (int i = 0; i < timePinta.Length; i++)
                    {
                        spriteBatch.DrawString(font, timePinta[i].ToString(), new Vector2(605 + i * 14, 50f), Color.Yellow);
                    }
                }
            }
            else
            {
                for (int i = 0; i < timePinta.Length; i++)
                {
                    spriteBatch.DrawString(font, timePinta[i].ToString(), new Vector2(605 + i * 14, 50f), colorTiempo);
                }
            }

                #region vidaEnmodoChot
            // Lives are shown only in perfect mode, the only mode where shots cost lives.
            if (ParametrosJuego.modoPerfectChot)
            {
                spriteBatch.DrawString(font, "LIVES   ", new Vector2(1160, 50), Color.Orange);
                spriteBatch.DrawString(font, jugador.vidas.ToString(), new Vector2(1180, 70), Color.White);
            }
            #endregion

            spriteBatch.DrawString(font, "SCORE", new Vector2(50, 50), Color.Orange);
            spriteBatch.DrawString(font, scoreJugador.ToString(), new Vector2(50f, 70f), Color.White);

                // Multiplier, round and level are shown outside the bonus stage; the bonus stage
                // shows only a "bonus" label.
                if (ControlFases._escenerario != Escenario.nivelBonus)
                {
                    spriteBatch.DrawString(font, "MULTIPLIER", new Vector2(50f, 100), Color.Orange);
                    spriteBatch.DrawString(font, "x" + multiplicador.ToString(), new Vector2(50f, 120f), Color.GreenYellow);
                    spriteBatch.DrawString(font, "Round/Level", new Vector2(50f, 150), Color.Orange);
                    spriteBatch.DrawString(font, ParametrosJuego.ronda.ToString() + "/" + ParametrosJuego.level, new Vector2(50f, 170f), Color.GreenYellow);

                    #region MensageEresMalo
                    // Once there are more than three weak shots, the message starts a fade cycle
                    // that runs to the end before it can restart.
                    if (falloJugadorDisparos > 3 && !pintaMensageEresMalo)
                    {

                        pintaMensageEresMalo = true;
                        enciendeMensageEresMalo = true;
                    }
                    if (pintaMensageEresMalo)
                    {
                        if (enciendeMensageEresMalo)
                        {
                            // Alpha rises by 0.01 per frame up to just over 3, then falls back
                            // below 0, while drawing clamps it to 0 to 1. That gives about 100
                            // frames fading in, about 400 frames fully visible and about 100
                            // fading out. At the end the weak-shot counter is reset.
                            alfaMensageEresMalo += 0.01f;
                            if (alfaMensageEresMalo > 3)
                            {
                                enciendeMensageEresMalo = false;
                            }
                        }
                        else
                        {
                            alfaMensageEresMalo -= 0.01f;
                            if (alfaMensageEresMalo < 0)
                            {
                                enciendeMensageEresMalo = false;
                                pintaMensageEresMalo = false;
                                alfaMensageEresMalo = 0;
                                falloJugadorDisparos = 0;
                            }

                        }

                        spriteBatch.DrawString(font, "the trigger must be pulled slowly if you want a good shot.", new Vector2(250, 550), Color.Red * MathHelper.Clamp(alfaMensageEresMalo, 0, 1));

                    }
                    #endregion
                }
                else
                {
                    spriteBatch.DrawString(font, "bonus", new Vector2(50f, 170f), Color.GreenYellow);
                }

                panelMunicion.draw(spriteBatch);

                // The game-over text is drawn while the Update countdown runs.
                if (gameOver)
                {
                    spriteBatch.DrawString(font, "GAME OVER", new Vector2(535, 360), Color.Red, 0f, Vector2.Zero, 1.5f, SpriteEffects.None, 1f);
                }

                spriteBatch.End();
                // The particle component draws later with these matrices, so they are set every
                // frame.
                impactosParticulas.SetCamera(view, projection);
            controlaFasesJuego.draw(spriteBatch);
            // The stage transition overlay, then the bonus score panel while in bonusScore, are
            // drawn over the HUD.
            if (ControlFases._estadoFaseActual == EstadoFase.bonusScore)
            {
                pintaScore.draw(spriteBatch, font);
            }

                // dibujado de pausa
                
                if (TransitionPosition > 0 || pauseAlpha > 0)
                {
                    // The fade combines the screen transition and the pause fade. With
                    // TransitionAlpha 1 and pauseAlpha 1, it is the lerp of 0 and 1 at 0.5, which
                    // gives 0.5.
                    float alpha = MathHelper.Lerp(1f - TransitionAlpha, 1f, pauseAlpha /2);
                    


                    ScreenManager.FadeBackBufferToBlack(alpha);

                    if (pauseAlpha > 0)
                    {
                        spriteBatch.Begin();
                        // A black band from y = 150 to 600 is added with pauseAlpha minus 0.3. At
                        // full pause that is 0.7.
                        spriteBatch.Draw(fundido, new Rectangle(0, 150, 1280, 450), Color.Black * (pauseAlpha-0.3f));
                        spriteBatch.End();
                        // The effect volume is reapplied while paused, so a volume change made in
                        // the pause menu takes effect.
                        fxVolumen.SetVolume(0.25f * ParametrosJuego.volumenSonido);
                    }
                }

                // The achievement panel is drawn last, above everything else.
                if (ParametrosJuego.dibujaLogroActivo)
                {
                    dibujarLogro.draw();
                }

            base.Draw(gameTime);
        }
        #endregion


        /// <summary>
        /// Clear sky and clamp sampler state for skybox model.
        /// </summary>
        protected void RenderSky(ISceneState scenestate)
        {

            // Without a skybox, color, depth and stencil are all cleared to black and nothing else
            // is drawn.
            if (skybox == null)
            {
                // clear to black
                ScreenManager.GraphicsDevice.Clear(
                  ClearOptions.Target | ClearOptions.DepthBuffer | ClearOptions.Stencil,
                  Color.Black, 1.0f, 0);
                return;
            }

            // clear depth and stencil buffers

            ScreenManager.GraphicsDevice.Clear(
              ClearOptions.DepthBuffer | ClearOptions.Stencil,
              Color.Black, 1.0f, 0);

            // Only depth and stencil are cleared above, because the sky fills the color buffer.
            // Depth testing and writing are turned off so the sky never hides scene geometry drawn
            // afterwards.
            ScreenManager.GraphicsDevice.BlendState = BlendState.Opaque;
            ScreenManager.GraphicsDevice.DepthStencilState = DepthStencilState.None;
            ScreenManager.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;

            // set sampler states

            ScreenManager.GraphicsDevice.SamplerStates[0] = SamplerState.AnisotropicClamp;

            // Slot 0 uses anisotropic clamp for the sky texture; slots 1 to 7 are set to point
            // clamp.
            for (int shadowSample = 1; shadowSample < 8; shadowSample++)
                ScreenManager.GraphicsDevice.SamplerStates[shadowSample] = SamplerState.PointClamp;

            // generate world matrix from view (ignore everything else)

            Matrix world = scenestate.View;
            // Removing the translation keeps the sky centred on the camera: it turns with the view
            // but never moves away.
            world.Translation = Vector3.Zero;



            // draw skybox mesh

            foreach (ModelMesh mesh in skybox.Meshes)
            {
                // set effect parameters

                foreach (Effect effect in mesh.Effects)
                {
                    // Only BasicEffect parts are set up. They are drawn unlit at full white, so
                    // the texture shows as stored.
                    if (effect is BasicEffect)
                    {
                        BasicEffect basicEffect = effect as BasicEffect;

                        basicEffect.LightingEnabled = false;
                        basicEffect.DiffuseColor = new Vector3(1.0f, 1.0f, 1.0f);

                        basicEffect.View = world;
                        // The sky world matrix from LoadContent gets an extra half-turn about Y.
                        basicEffect.World = skyboxWorld * Matrix.CreateRotationY(MathHelper.ToRadians(180));
                        basicEffect.Projection = scenestate.Projection;
                    }
                }

                // Drawn with depth disabled; the default depth state is restored after the loop.
                mesh.Draw();
            }

            // reset render state

            ScreenManager.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
        }


        #region disparoColision
        /// <summary>
        /// Builds a ray from the fixed point (0, -1.05, -39) along -Z, 300 units long, stopping at
        /// the first hit, in collision group 2, and asks the simulation for its first contact set
        /// once. LoadContent calls it after the stage objects are added.
        /// </summary>
        public void IniciaColision()
        {
            Vector3F direccion = new Vector3F(0f, 0f, -1f);


            CollisionObject rayoJugador = new CollisionObject(new GeometricObject(new RayShape(new Vector3F(0f, -1.05f, -39f), direccion, 300f) { StopsAtFirstHit = true }, Pose.Identity));
            rayoJugador.CollisionGroup = 2;
            //obtiene los contactos 
            ContactSet contactSet = _simulacion.CollisionDomain.GetContacts(rayoJugador).FirstOrDefault();

        }


        /// <summary>
        /// Se detecta si el rayo a colisionado con los muñecos por primera vez
        /// </summary>
        public void detectaColision()
        {
            #region ColisionUpdate
            // The ray starts at the active camera's GetWorldVector(3), moved by the player's
            // precision offset on X and Y.
            Vector3 posicion = RRManagerCamara.CamaraActiva.GetWorldVector(3);
            Vector3F posicionReal = new Vector3F(posicion.X + jugador.precision.X, posicion.Y + jugador.precision.Y, posicion.Z);
            // The precision offset applies to one shot only, then returns to the weapon's start
            // value.
            jugador.precision = ValoresArma.precisionInicio;
            // While the aim is disturbed, each axis gets an extra random offset of 0.08 to 0.2,
            // always positive, so shots drift up and to one side.
            if (jugador.desviacionMira)
            {
                posicionReal.X += RandomHelper.NextFloat(RandomHelper.Random, 0.08f, 0.2f);
                posicionReal.Y += RandomHelper.NextFloat(RandomHelper.Random, 0.08f, 0.2f);

            }
            // The forward vector of the inverted view matrix is the camera's looking direction in
            // world space.
            Matrix viewPortInvertida = Matrix.Invert(camara.view);
            Vector3 direccion = viewPortInvertida.Forward;
            Vector3F direccionXNA = new Vector3F(direccion.X, direccion.Y, direccion.Z);

            
            // Group 2 ray of 300 units that stops at the first body hit; only the first contact
            // set found is used.
            CollisionObject rayoJugador = new CollisionObject(new GeometricObject(new RayShape(posicionReal, direccionXNA, 300f) { StopsAtFirstHit = true }, Pose.Identity));
            rayoJugador.CollisionGroup = 2;
            //obtiene los contactos 

            ContactSet contactSet = _simulacion.CollisionDomain.GetContacts(rayoJugador).FirstOrDefault();
            #endregion
            // An empty or missing contact set is a complete miss, handled at the end of the
            // method.
            if (contactSet != null && contactSet.Count > 0)
            {
                Contact contacto = contactSet[0];
                // The ray may be either object of the pair, so the other one is taken as the hit
                // object.
                CollisionObject colisionado = contactSet.ObjectA == rayoJugador ? contactSet.ObjectB : contactSet.ObjectA;

               RigidBody objetoColisionado = colisionado.GeometricObject as RigidBody;
                nombreColision = objetoColisionado.Name;
                
                if (objetoColisionado != null)
                {
                        particulasActiva = true;

                        // When Fase1 asks for it, the remembered name is cleared so the last
                        // target can count again.
                        if (_fase1.resetAntiguaColision == true)
                        {
                            AnteriorNombreColision = "";
                        }
                    // Only a new target that is not the ground plane is scored. A repeat hit is
                    // scored only while SeEstaLevantando reports the target rising.
                    if (AnteriorNombreColision != nombreColision && nombreColision != "GroundPlane")
                    {
                        #region esFase3
                        // In the bonus stage each hit pushes the body with an impulse of 8.5 along
                        // -Z at the world contact point. The remembered name is cleared, so the
                        // same object can be hit again and again.
                        if (ControlFases._escenerario == Escenario.nivelBonus)
                        {
                            AnteriorNombreColision = "";
                             
                           Vector3F posicionLocalColison = contactSet.ObjectA == rayoJugador ? contacto.PositionBWorld : contacto.PositionAWorld;
                           objetoColisionado.ApplyImpulse(new Vector3F(0.0f, 0.0f, -8.500f), posicionLocalColison);

                            posicionParticulas = posicionLocalColison.ToXna();
                            posicionImpacto = posicionParticulas;
                            // A hit on "Caja" leaves an oriented decal using the contact normal.
                            // Any other hit is offered to SumaImpactoLata and adds 100 points.
                            if (nombreColision == "Caja")
                            {
                                Vector3 normalCaja = contacto.Normal.ToXna();
                                impactos.añadeNuevoImpacto(posicionImpacto, objetoColisionado, normalCaja);
                            }
                            else
                            {

                            if (_faseBonus.SumaImpactoLata(nombreColision))
                            {
                                _faseBonus.latasTumbadas ++;
                                // From the 12th counted can onward, the panel's extra can score is
                                // enabled. In normal mode outside trial mode, weapon entry 1 also
                                // changes from 1 to 0 with achievement text "gol".
                                if (_faseBonus.latasTumbadas >=12)
                                {
                                    pintaScore.scoreExtraLatas = true;
                                    if (ParametrosJuego.armasBloqueadas[1] == 1 && !ParametrosJuego.modoPerfectChot && !Guide.IsTrialMode)
                                    {
                                        ParametrosJuego.armasBloqueadas[1] = 0;
                                        ParametrosJuego.dibujaLogroActivo = true;
                                        dibujarLogro.textoLogro = "gol";
                                    }

                                }
                            }
                            scoreJugador += 100;
                            }

                        }
                    #endregion
                    else
                        {
                        #region tumbaDiana
                        // In a target stage, the target is knocked down and its name remembered.
                        // The local contact point feeds the ring score, while the world point
                        // feeds the particles.
                        _fase1.resetAntiguaColision = false;
                        AnteriorNombreColision = nombreColision;
                        _fase1.tumbaDiana(nombreColision);

                        Vector3F PosicionLocalColison = contactSet.ObjectA == rayoJugador ? contacto.PositionBLocal : contacto.PositionALocal;

                        Vector3F PosicionLocalMundo = contactSet.ObjectA == rayoJugador ? contacto.PositionBWorld : contacto.PositionAWorld;
                        posicionParticulas = PosicionLocalMundo.ToXna();

                        posicionColision = PosicionLocalColison.ToXna();
                        posicionImpacto = posicionColision;
                        // This Y offset sets the point from which Update measures ring distance.
                        posicionColision -= new Vector3(0f, 1.447f, 0f);
                        colision = true;

                        jugador.disparo = false;

                        impactos.añadeNuevoImpacto(posicionImpacto, objetoColisionado);
						#endregion
                    }
                    }
                    else if (_fase1.SeEstaLevantando(nombreColision))
                    {
                        // Same handling as a new target, allowed because this target is still
                        // rising.
                        AnteriorNombreColision = nombreColision;
                        _fase1.tumbaDiana(nombreColision);

                        Vector3F PosicionLocalColison = contactSet.ObjectA == rayoJugador ? contacto.PositionBLocal : contacto.PositionALocal;
                        Vector3F PosicionLocalMundo = contactSet.ObjectA == rayoJugador ? contacto.PositionBWorld : contacto.PositionAWorld;
                        posicionParticulas = PosicionLocalMundo.ToXna();

                        posicionColision = PosicionLocalColison.ToXna();
                        posicionImpacto = posicionColision;
                        posicionColision -= new Vector3(0f, 1.447f, 0f);
                        colision = true;

                        jugador.disparo = false;

                        impactos.añadeNuevoImpacto(posicionImpacto, objetoColisionado);
                    }
                    else
                    {
                        // Any other rigid-body hit, such as the ground or a target already down,
                        // is not a counted hit.
                        colision = false;
                    }
                    // disparo is lowered on every path so the shot is handled once.
                    jugador.disparo = false;
                    return;
                }
                //colisionó con otro objeto que no es un muñeco
                if (ParametrosJuego.modoPerfectChot && ControlFases._escenerario != Escenario.nivelBonus)
                {
                    // A contact whose object is not a rigid body costs a life in perfect mode
                    // outside the bonus stage.
                    jugador.vidas--;
                    if (jugador.vidas == 0)
                    {
                        gameOver = true;
                    }
                }
                colision = false;
                return;
            }
            // A complete miss also costs a life in perfect mode outside the bonus stage.
            if (ParametrosJuego.modoPerfectChot && ControlFases._escenerario != Escenario.nivelBonus)
            {
                jugador.vidas--;
                if (jugador.vidas == 0)
                {
                    gameOver = true;
                }
            }
            // Only the Y of the impact position is set on a miss.
            posicionImpacto.Y = 1.9f;
            colision = false;
            jugador.disparo = false;
        }
        /// <summary>
        /// colisión para el fase dos
        /// </summary>
        public void detectaColisionFase2()
        {
            #region ColisionUpdate
            // Same ray construction as detectaColision: camera point plus precision offset, random
            // drift when disturbed, forward direction, 300 units.
            Vector3 posicion = RRManagerCamara.CamaraActiva.GetWorldVector(3);
            Vector3F posicionReal = new Vector3F( posicion.X+jugador.precision.X, posicion.Y+jugador.precision.Y, posicion.Z);
            jugador.precision = ValoresArma.precisionInicio;
            if (jugador.desviacionMira)
            {
                posicionReal.X += RandomHelper.NextFloat(RandomHelper.Random, 0.08f, 0.2f);
                posicionReal.Y += RandomHelper.NextFloat(RandomHelper.Random, 0.08f, 0.2f);
            }
            Matrix viewPortInvertida = Matrix.Invert(camara.view);
            Vector3 direccion = viewPortInvertida.Forward;
            Vector3F direccionXNA = new Vector3F(direccion.X, direccion.Y, direccion.Z);

            CollisionObject rayoJugador = new CollisionObject(new GeometricObject(new RayShape(posicionReal, direccionXNA, 300f) { StopsAtFirstHit = true }, Pose.Identity));
            rayoJugador.CollisionGroup = 2;
            //obtiene los contactos 

            ContactSet contactSet = _simulacion.CollisionDomain.GetContacts(rayoJugador).FirstOrDefault();

            

            #endregion
            // Unlike the target stage, no repeat-hit memory is kept here; every figure hit counts.
            if (contactSet != null && contactSet.Count > 0)
            {
                Contact contacto = contactSet[0];

                CollisionObject colisionado = contactSet.ObjectA == rayoJugador ? contactSet.ObjectB : contactSet.ObjectA;

               RigidBody objetoColisionado = colisionado.GeometricObject as RigidBody;
                nombreColision = objetoColisionado.Name;
                if (objetoColisionado != null)
                {
                        particulasActiva = true;

                    // A ground-plane hit creates particles but no score, decal or figure change.
                    if (nombreColision != "GroundPlane")
                    {


                       // Local contact coordinates decide head shots and decals, while world
                       // coordinates place the particles.
                       Vector3F PosicionLocalColison = contactSet.ObjectA == rayoJugador ? contacto.PositionBLocal : contacto.PositionALocal;

                        Vector3F PosicionLocalMundo = contactSet.ObjectA == rayoJugador ? contacto.PositionBWorld : contacto.PositionAWorld;
                       posicionParticulas = PosicionLocalMundo.ToXna(); 

                        #region Dianas
                        posicionColision = PosicionLocalColison.ToXna();
                        posicionImpacto = posicionColision;
                        
                        // A hit on "Fachada" leaves an oriented decal using the contact normal and
                        // knocks no figure down.
                        if (nombreColision == "Fachada")
                        {
                            Vector3 normalCaja = contacto.Normal.ToXna();
                            impactos.añadeNuevoImpacto(posicionImpacto, objetoColisionado, normalCaja);
                        }
                        else
                        {
                            // The figure is knocked down, and its number selects a head-height
                            // threshold in local Y. For example, figure 2 hit at Y 1.30 is above
                            // 1.258, so it counts as a head shot.
                            _fase2.tumbaMuñeco(nombreColision);
                            figuraUtilizada = _fase2.GetNumeroFigura(nombreColision);

                            if (figuraUtilizada == 1)
                            {
                                if (posicionColision.Y > 1.768f)
                                {

                                    _disparoCabeza = true;
                                }
                                else
                                {
                                    _disparoCabeza = false;
                                }

                            }
                            if (figuraUtilizada == 2)
                            {
                                if (posicionColision.Y > 1.258f)
                                {
                                    _disparoCabeza = true;
                                }
                                else
                                {
                                    _disparoCabeza = false;
                                }
                            }
                            if (figuraUtilizada == 3)
                            {

                                if (posicionColision.Y > 1.17296f)
                                {
                                    _disparoCabeza = true;
                                }
                                else
                                {
                                    _disparoCabeza = false;
                                }
                            }
                            if (figuraUtilizada == 4)
                            {
                                if (posicionColision.Y > 1.71816f)
                                {
                                    _disparoCabeza = true;
                                }
                                else
                                {
                                    _disparoCabeza = false;
                                }
                            }



                            // Each figure hit lowers totalMuñecosTirados; the start-state check in
                            // Update ends the stage when it reaches zero.
                            colision = true;

                            jugador.disparo = false;
                            totalMuñecosTirados--;

                            impactos.añadeNuevoImpacto(posicionImpacto, objetoColisionado);
                        }
                        #endregion
                    }
                    // The shot is marked handled for every rigid-body contact, including the
                    // ground and the facade.
                    jugador.disparo = false;
                    return;
                }
                //colisionó con otro objeto que no es un muñeco
                if (ParametrosJuego.modoPerfectChot && ControlFases._escenerario != Escenario.nivelBonus)
                {
                    // A contact without a rigid body costs a life in perfect mode outside the
                    // bonus stage.
                    jugador.vidas--;
                    if (jugador.vidas == 0)
                    {
                        gameOver = true;
                    }
                }
                colision = false;
                return;
            }
            // A complete miss costs a life in perfect mode, with no check on the scenario here.
            if (ParametrosJuego.modoPerfectChot)
            {
                jugador.vidas--;
                if (jugador.vidas == 0)
                {
                    gameOver = true;
                }
            }
            posicionImpacto.Y = 1.9f;
            colision = false;
            jugador.disparo = false;
        }
        #endregion

        /// <summary>
        /// Builds the constructor's first view from viewPosition and viewRotation. A yaw of about
        /// -π turns Backward (0, 0, 1) to roughly (0, 0, -1), and a pitch of 0.316 tilts it.
        /// </summary>
        Matrix GetViewMatrix()
        {
            // Yaw, pitch and roll are taken from the X, Y and Z of viewRotation.
            Matrix rotation = Matrix.CreateFromYawPitchRoll(viewRotation.X, viewRotation.Y, viewRotation.Z);
            // The look-at target is one unit from the eye along the rotated Backward vector.
            Vector3 direction = viewPosition + Vector3.Transform(Vector3.Backward, rotation);
            return Matrix.CreateLookAt(viewPosition, direction, Vector3.Up);
        }
    } }
