using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using EasyStorage;
using DalriNo;

namespace PerfectShot
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public class Game1 : Game
    {
        private const float moveScale = 100.0f;

        #region Declaración Variables Globales

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        ScreenManager _screenManager;

        public static SplashScreenGameComponent splashScreenGameComponent;

        /// <summary>
        /// Lighting System Manager.
        /// </summary>
        private LightingSystemManager lightingSystemManager;

       
        // Storage Media dispositivo de guardado
        public static IAsyncSaveDevice saveDevice;

        // Device dispositivo de guardado compartido entre aplicaciones en el niveles superiores
        public static SharedSaveDevice sharedSaveDevice;

        // Name de el archivo de guardado
        private const string userPreferencesFile = "UserPreferences.xml";

        #endregion

        #region INICIALIZA VARIABLES DEL JUEGO

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);

            base.Content.RootDirectory = "Content";

            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            graphics.PreferMultiSampling = true;
            graphics.SynchronizeWithVerticalRetrace = true;

            // Variable time step: Update and Draw receive real elapsed time, so per-frame logic
            // must scale by ElapsedGameTime.
            IsFixedTimeStep = false;

            graphics.PreparingDeviceSettings += PrepareDeviceSettings;
            

            graphics.PreferredDepthStencilFormat = DepthFormat.Depth24Stencil8;
            
            // Construimos la pantalla de SplashScreenGameComponent y le añadimos a los componentes del juego.
            splashScreenGameComponent = new SplashScreenGameComponent(this, graphics);
            Components.Add(splashScreenGameComponent);

            _screenManager = new ScreenManager(this, Services, Content, graphics);
            Components.Add(_screenManager);

            lightingSystemManager = new LightingSystemManager(Services, Content);

            #region inicializa el StorageDeMedia para guardar partidas y scores online
            
            EasyStorageSettings.SetSupportedLanguages(Language.English);
        
            // Create a new SharedSaveDevice object and hook up events.
            sharedSaveDevice = new SharedSaveDevice();
            Components.Add(sharedSaveDevice);

            // saveDevice is the interface other code uses; it points at the shared device so the
            // two stay the same object.
            saveDevice = sharedSaveDevice;

            // When the player cancels the selector or the device is removed, Force makes the
            // selector appear again, so the game always ends up with a storage device.
            sharedSaveDevice.DeviceSelectorCanceled +=
                new EventHandler<SaveDeviceEventArgs>((s, e) => e.Response = SaveDeviceEventResponse.Force);
            sharedSaveDevice.DeviceDisconnected +=
                new EventHandler<SaveDeviceEventArgs>((s, e) => e.Response = SaveDeviceEventResponse.Force);

            #endregion

            #region creaciondel manager para el score online

            // se inicializa el gestor que almacenará los datos online
            ParametrosJuego.mSyncManager = new OnlineDataSyncManager(ParametrosJuego.vesionJuego, this);

            // GamerServicesComponent must be added before the sync manager so gamer services are
            // available when the manager runs.
            Components.Add(new GamerServicesComponent(this));
            Components.Add(ParametrosJuego.mSyncManager);

            #endregion

            // First screen shown once the game starts.
            _screenManager.AddScreen(new PantallaValteTix(), null);
        }

        void PrepareDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e)
        {
            // PlatformContents leaves render target contents as the platform handles them, rather
            // than always discarding them on each switch.
            e.GraphicsDeviceInformation.PresentationParameters.RenderTargetUsage = RenderTargetUsage.PlatformContents;
            // No multisampling: the software OpenGL here offers 4 samples at most and, with them,
            // now and then crashes while drawing.
            e.GraphicsDeviceInformation.PresentationParameters.MultiSampleCount = 0;
        }

        public static void SelectStorage()
        {
            // Popup device selector for our device.
            sharedSaveDevice.PromptForDevice();

            // Set our storage device to the currently selected shared device.
            saveDevice = sharedSaveDevice;

        }

        /// <summary>
        /// Write the game data (settings, unlocked weapons and scores) to the stream.
        /// </summary>
        public static void salvaDatosJuego(Stream stream)
        {
            // The field order written here is the save format; LeerDatosJuego reads the same
            // fields in the same order and types, so any change must be made in both methods or
            // older saves will misread.
            BinaryWriter writer = new BinaryWriter(stream);

            //primero guarda los valores de configuracion
            writer.Write(ParametrosJuego.volumenSonido);
            writer.Write(ParametrosJuego.compartirPuntuaciones);
            writer.Write(ParametrosJuego.movimientoInvertido);
            // Each list is written as an Int32 count followed by its entries, so the reader knows
            // how many records to consume; an empty list writes only the count 0.
            writer.Write(ParametrosJuego.armasDesbloqueadasJugadores.Count);
            // y luego graba los datos del jugador
            if (ParametrosJuego.armasDesbloqueadasJugadores.Count > 0)
            {
                foreach (ArmasDesbloqueadas infoArmasJugador in ParametrosJuego.armasDesbloqueadasJugadores)
                {
                    writer.Write(infoArmasJugador.nombreJugador);
                    writer.Write(infoArmasJugador.arma1);
                    writer.Write(infoArmasJugador.arma2);
                    writer.Write(infoArmasJugador.arma3);
                    writer.Write(infoArmasJugador.arma4);
                }
            }

            writer.Write(ParametrosJuego.ScoreLocal.Count);
            // guarda la tabla de puntuaciones local
            if (ParametrosJuego.ScoreLocal.Count > 0)
            {
                foreach (datoTablaLocal datoTabla in ParametrosJuego.ScoreLocal)
                {
                    writer.Write(datoTabla.nombre);
                    writer.Write(datoTabla.puntuacion);
                    writer.Write(datoTabla.ronda);
                    writer.Write(datoTabla.level);
                    writer.Write(datoTabla.arma);
                }
            }

            writer.Write(ParametrosJuego.ScoreLocalPerfecShot.Count);
            //guarda la tabla local para perfecshot
            if (ParametrosJuego.ScoreLocalPerfecShot.Count > 0)
            {
                foreach (datoTablaLocal datoTabla in ParametrosJuego.ScoreLocalPerfecShot)
                {
                    writer.Write(datoTabla.nombre);
                    writer.Write(datoTabla.puntuacion);
                    writer.Write(datoTabla.ronda);
                    writer.Write(datoTabla.level);
                    writer.Write(datoTabla.arma);
                }
            }

            // The online score container writes itself last, after the two local tables, and
            // LeerDatosJuego rebuilds it from the same position.
            (ParametrosJuego.mScores ?? new TopScoreListContainer(2, 5000)).save(writer);
            // Closing the writer also closes the stream passed in, so the caller must not use it
            // afterwards.
            writer.Close();
        }

        /// <summary>
        /// Read the game data (settings, unlocked weapons and scores) from the stream.
        /// </summary>
        public static void LeerDatosJuego(Stream stream)
        {
            // Reads must mirror salvaDatosJuego exactly: Int32 volume, two Booleans, then each
            // counted list, then the online scores.
            BinaryReader reader = new BinaryReader(stream);


            // leemos los parametros de configuracion de sonido
            ParametrosJuego.volumenSonido = reader.ReadInt32();
            ParametrosJuego.compartirPuntuaciones = reader.ReadBoolean();
            ParametrosJuego.movimientoInvertido = reader.ReadBoolean();

            // Entries are appended to the existing lists, so loading twice without clearing them
            // duplicates every record.
            int armasJugadores = reader.ReadInt32();

            if (armasJugadores > 0)
            {
                ArmasDesbloqueadas armasDesbloqueadasLeidas;
                // luego leemos los datos del jugador
                for (int i = 0; i < armasJugadores; i++)
                {
                    armasDesbloqueadasLeidas.nombreJugador = reader.ReadString();
                    armasDesbloqueadasLeidas.arma1 = reader.ReadInt32();
                    armasDesbloqueadasLeidas.arma2 = reader.ReadInt32();
                    armasDesbloqueadasLeidas.arma3 = reader.ReadInt32();
                    armasDesbloqueadasLeidas.arma4 = reader.ReadInt32();
                    // leidos añadimos a la lista
                    ParametrosJuego.armasDesbloqueadasJugadores.Add(armasDesbloqueadasLeidas);
                }
            }

            // Defaults applied before the lookup: index 0 is set to 0 and indexes 1 to 3 to 1;
            // they stay this way when no saved entry matches the current gamertag.
            ParametrosJuego.armasBloqueadas[0] = 0;
            ParametrosJuego.armasBloqueadas[1] = 1;
            ParametrosJuego.armasBloqueadas[2] = 1;
            ParametrosJuego.armasBloqueadas[3] = 1;

            if (ParametrosJuego.armasDesbloqueadasJugadores.Count > 0)
            {
                foreach (ArmasDesbloqueadas infoArmasJugador in ParametrosJuego.armasDesbloqueadasJugadores)
                {
                    // If several entries share the same name, the last one in the list wins.
                    if (infoArmasJugador.nombreJugador == ParametrosJuego.NombreGamertagJugador)
                    {
                        ParametrosJuego.armasBloqueadas[0] = infoArmasJugador.arma1;
                        ParametrosJuego.armasBloqueadas[1] = infoArmasJugador.arma2;
                        ParametrosJuego.armasBloqueadas[2] = infoArmasJugador.arma3;
                        ParametrosJuego.armasBloqueadas[3] = infoArmasJugador.arma4;
                    }
                }
            }

            // The score tables follow the weapon records in the stream, so this read depends on
            // every weapon entry having been consumed first.
            int tablaScoreLocal = reader.ReadInt32();
            // leemos la tabla local
            if (tablaScoreLocal > 0)
            {
                // The struct is reused across iterations; each Add stores a copy, so the list
                // entries do not share values.
                datoTablaLocal infoTabla = new datoTablaLocal();
                for (int i = 0; i < tablaScoreLocal; i++)
                {
                    infoTabla.nombre = reader.ReadString();
                    infoTabla.puntuacion = reader.ReadInt32();
                    infoTabla.ronda = reader.ReadInt32();
                    infoTabla.level = reader.ReadInt32();
                    infoTabla.arma = reader.ReadInt32();
                    // leidos añadimos a la lista
                    ParametrosJuego.ScoreLocal.Add(infoTabla);
                }
            }

            int tablaScoreLocalPerfecShot = reader.ReadInt32();
            // leemos la tabla local
            if (tablaScoreLocalPerfecShot > 0)
            {
                datoTablaLocal infoTabla = new datoTablaLocal();
                for (int i = 0; i < tablaScoreLocalPerfecShot; i++)
                {
                    infoTabla.nombre = reader.ReadString();
                    infoTabla.puntuacion = reader.ReadInt32();
                    infoTabla.ronda = reader.ReadInt32();
                    infoTabla.level = reader.ReadInt32();
                    infoTabla.arma = reader.ReadInt32();
                    // leidos añadimos a la lista
                    ParametrosJuego.ScoreLocalPerfecShot.Add(infoTabla);
                }
            }

            // leemos la tabla para xbox live
            ParametrosJuego.mScores = new TopScoreListContainer(reader);

            // apunta que leimos los datos
            reader.Close();
            
        }

        #endregion

        #region propiedades de Game (override)

        protected override void LoadContent()
        {
        }

        protected override void UnloadContent()
        {
            // Free resources owned by the lighting system.
            lightingSystemManager.Unload();

            // and allow the base game class to do the same.
            base.UnloadContent();
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Clear the render target.
            GraphicsDevice.Clear(Color.Black);

            // Both branches draw the same way; the splash state does not change what is drawn
            // here.
            if (!SplashScreenGameComponent.DisplayComplete)
            {
                base.Draw(gameTime);
            }
            else
            {
                base.Draw(gameTime);
            }
        }

        #endregion
    }
}
