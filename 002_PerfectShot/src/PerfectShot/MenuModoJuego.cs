using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using EasyStorage;
using DalriNo;


namespace PerfectShot
{
    /// <summary>
    /// Menu principal, de aqui se llega al resto de menus del juego(cuando se coge en el menu principal SEGUIR JUGANDO tambien)
    /// </summary>
    class MenuModoJuego : MenuScreen
    {

        ContentManager _content;
        
        #region metodos

        /// <summary>
        /// Constructor del menu principal, se añaden los items
        /// </summary>
        public MenuModoJuego()
            : base("")//sin titulo
        {
            // Add order sets the index, so NORMAL is entry 0 and is highlighted first.
            MenuEntry playSoundsMenuEntry = new MenuEntry("NORMAL");
            MenuEntry playSoundsMenuEntry1 = new MenuEntry("PERFECTSHOT");

            playSoundsMenuEntry.Selected += NormalSelect;
            playSoundsMenuEntry1.Selected += PerfectShotSelect;

            MenuEntries.Add(playSoundsMenuEntry);

            MenuEntries.Add(playSoundsMenuEntry1);
            
            

        }

        /// <summary>
        /// Binds the game to the profile on ParametrosJuego.mandoDelJugador and keeps rifle unlocks
        /// and score sync in step with it. The first call loads or initialises saved data. Later
        /// calls only react to changed permissions or a changed profile.
        /// </summary>
        private void compruebaElJugador()
        {
            // The cast result is null when no profile is signed in on that controller. The checks
            // below treat null as Guest.
            ParametrosJuego.signedJugador = (SignedInGamer)Gamer.SignedInGamers[ParametrosJuego.mandoDelJugador];

            #region para cargar los datos del jugador la primera vez y sincronizarlo
            if (!ParametrosJuego.seHaCargadoDatos)
            {
                // The flag is raised before loading, so this block runs once per session whatever
                // the load outcome.
                ParametrosJuego.seHaCargadoDatos = true;

                if (Game1.saveDevice.FileExists("Perfect Shooting Training Camp", "Perfect Shooting Training Camp"))
                {
                        Game1.saveDevice.Load("Perfect Shooting Training Camp", "Perfect Shooting Training Camp", Game1.LeerDatosJuego);
                }
                else
                {
                    if (ParametrosJuego.mScores == null)
                    {
                        // The score container is only created when none exists, so a list already
                        // in memory is kept.
                        ParametrosJuego.mScores = new TopScoreListContainer(2, 5000);
                    }
                    //en este caso no existen los datos guardados
                    //se inician los valores del bloqueo de las armas
                    ParametrosJuego.armasBloqueadas[0] = 0;
                    ParametrosJuego.armasBloqueadas[1] = 1;
                    ParametrosJuego.armasBloqueadas[2] = 1;
                    ParametrosJuego.armasBloqueadas[3] = 1;
                }

                // Sync runs only when sharing is on, the profile is signed in to Live with
                // AllowOnlineSessions, and the game is not a trial. The other cases clear
                // GamerTagPermitidoP2P and stop a running sync.
                if (ParametrosJuego.compartirPuntuaciones)
                {
                    if (ParametrosJuego.signedJugador != null)
                    {
                        ParametrosJuego.NombreGamertagJugador = ParametrosJuego.signedJugador.Gamertag;

                        if (ParametrosJuego.signedJugador.IsSignedInToLive && ParametrosJuego.signedJugador.Privileges.AllowOnlineSessions)
                        {
                            // In this first-call path the flag is set before the trial check. It
                            // stays true when a sync was already running, and the trial branch
                            // below clears it.
                            ParametrosJuego.GamerTagPermitidoP2P = true;//gamer tag con privilegio para intercambiar puntuaciones
                            //si esta parado se inicia el sync
                            if (!ParametrosJuego.mSyncManager.isStopping() && !ParametrosJuego.mSyncManager.Enabled)
                            {
                                if (!Guide.IsTrialMode)
                                {
                                    ParametrosJuego.mSyncManager.start(ParametrosJuego.signedJugador, ParametrosJuego.mScores);
                                }
                                else
                                {
                                    ParametrosJuego.GamerTagPermitidoP2P = false;//gamer tag con privilegio para intercambiar puntuaciones
                                }
                                
                            }
                        }
                        else
                        {
                            ParametrosJuego.GamerTagPermitidoP2P = false;//gamer tag con privilegio para intercambiar puntuaciones
                            //si no tiene los permisos necesarios se desactiva
                            if (!ParametrosJuego.mSyncManager.isStopping() && ParametrosJuego.mSyncManager.Enabled)
                            {
                                ParametrosJuego.mSyncManager.stop(null, false);
                            }
                        }
                        

                    }
                    else
                    {
                        ParametrosJuego.GamerTagPermitidoP2P = false;
                        // "Guest" is also the key used to look up stored unlocks for a controller
                        // with no profile.
                        ParametrosJuego.NombreGamertagJugador = "Guest";

                        //si no tiene los permisos necesarios se desactiva
                        if (!ParametrosJuego.mSyncManager.isStopping() && ParametrosJuego.mSyncManager.Enabled)
                        {
                            ParametrosJuego.mSyncManager.stop(null, false);
                        }
                    }

                }
                else
                {
                    ParametrosJuego.GamerTagPermitidoP2P = false;
                    if (!ParametrosJuego.mSyncManager.isStopping() && ParametrosJuego.mSyncManager.Enabled)
                    {
                        ParametrosJuego.mSyncManager.stop(null, false);
                    }

                    if (ParametrosJuego.signedJugador != null)
                        ParametrosJuego.NombreGamertagJugador = ParametrosJuego.signedJugador.Gamertag;
                    else
                        ParametrosJuego.NombreGamertagJugador = "Guest";

                }


            }
            #endregion
            else
            {
                #region sincronizando si el jugador ha cambiado los permisos
                // Later calls check permissions again each time a mode is picked, because Live
                // sign-in and privileges can change between calls.
                if (ParametrosJuego.compartirPuntuaciones)
                {
                    if (ParametrosJuego.signedJugador != null)//controlador con una cuenta
                    {
                        if (ParametrosJuego.signedJugador.IsSignedInToLive && ParametrosJuego.signedJugador.Privileges.AllowOnlineSessions)
                        {
                            //si no se esta sincronizando se inicia
                            if (!ParametrosJuego.mSyncManager.isStopping() && !ParametrosJuego.mSyncManager.Enabled)
                            {
                                if (!Guide.IsTrialMode)
                                {
                                    // Here the flag is only set when a sync is actually started.
                                    // If a sync is already running, the flag keeps its previous
                                    // value.
                                    ParametrosJuego.GamerTagPermitidoP2P = true;//gamer tag con privilegio para intercambiar puntuaciones
                                    //si esta parado se inicia el sync
                                    ParametrosJuego.mSyncManager.start(ParametrosJuego.signedJugador, ParametrosJuego.mScores);
                                }else
                                    ParametrosJuego.GamerTagPermitidoP2P = false;//gamer tag con privilegio para intercambiar puntuaciones
                            }


                        }
                        else
                        {
                            //si se esta sincronizando se para
                            ParametrosJuego.GamerTagPermitidoP2P = false;//gamer tag con privilegio para intercambiar puntuaciones
                            if (!ParametrosJuego.mSyncManager.isStopping() && ParametrosJuego.mSyncManager.Enabled)
                            {
                                ParametrosJuego.mSyncManager.stop(null, false);
                            }
                        }
                    }
                    else
                    {
                        //se tiene que proceder a parar la sincronizacion solo si se estaba sincronizando
                        if (!ParametrosJuego.mSyncManager.isStopping() && ParametrosJuego.mSyncManager.Enabled)
                        {
                            // With no profile, the flag is only cleared when a sync was running;
                            // otherwise it keeps its previous value.
                            ParametrosJuego.GamerTagPermitidoP2P = false;//gamer tag con privilegio para intercambiar puntuaciones
                            ParametrosJuego.mSyncManager.stop(null, false);
                        }
                    }
                }
                else
                {
                    //se tiene que proceder a parar la sincronizacion solo si se estaba sincronizando
                    if (!ParametrosJuego.mSyncManager.isStopping() && ParametrosJuego.mSyncManager.Enabled)
                    {
                        ParametrosJuego.GamerTagPermitidoP2P = false;//gamer tag con privilegio para intercambiar puntuaciones
                        ParametrosJuego.mSyncManager.stop(null, false);
                    }
                }
                #endregion

                #region sincronizando el jugador
                //si no se ha elegido un jugador se asignan los permisos de guest
                if (ParametrosJuego.signedJugador == null)
                {
                    // Guest unlocks are reset to the defaults on every call, then overwritten by a
                    // stored "Guest" entry if one exists. The loop does not stop early, so the
                    // last matching entry wins.
                    ParametrosJuego.armasBloqueadas[0] = 0;
                    ParametrosJuego.armasBloqueadas[1] = 1;
                    ParametrosJuego.armasBloqueadas[2] = 1;
                    ParametrosJuego.armasBloqueadas[3] = 1;

                    ParametrosJuego.NombreGamertagJugador = "Guest";

                    // buscar si se ha cambiado de jugador y sincronizar
                    //si ha cambiado se lee el archivo con los permisos de este controlador

                    if (ParametrosJuego.armasDesbloqueadasJugadores != null)
                    {
                        foreach (ArmasDesbloqueadas ad in ParametrosJuego.armasDesbloqueadasJugadores)
                        {
                            if (ad.nombreJugador == ParametrosJuego.NombreGamertagJugador)
                            {
                                ParametrosJuego.armasBloqueadas[0] = ad.arma1;
                                ParametrosJuego.armasBloqueadas[1] = ad.arma2;
                                ParametrosJuego.armasBloqueadas[2] = ad.arma3;
                                ParametrosJuego.armasBloqueadas[3] = ad.arma4;
                            }
                        }
                    }
                }
                else
                {
                    //si el jugador ha cambiado
                    if (ParametrosJuego.signedJugador.Gamertag != ParametrosJuego.NombreGamertagJugador)
                    {
                        //por si acaso... porque o no hay datos de este jugador o solo hay datos de guest
                        ParametrosJuego.armasBloqueadas[0] = 0;
                        ParametrosJuego.armasBloqueadas[1] = 1;
                        ParametrosJuego.armasBloqueadas[2] = 1;
                        ParametrosJuego.armasBloqueadas[3] = 1;
                        ParametrosJuego.NombreGamertagJugador = ParametrosJuego.signedJugador.Gamertag;

                        // buscar si se ha cambiado de jugador y sincronizar
                        //si ha cambiado se lee el archivo con los permisos de este controlador

                        if (ParametrosJuego.armasDesbloqueadasJugadores != null)
                        {
                            foreach (ArmasDesbloqueadas ad in ParametrosJuego.armasDesbloqueadasJugadores)
                            {
                                if (ad.nombreJugador == ParametrosJuego.NombreGamertagJugador)
                                {
                                    ParametrosJuego.armasBloqueadas[0] = ad.arma1;
                                    ParametrosJuego.armasBloqueadas[1] = ad.arma2;
                                    ParametrosJuego.armasBloqueadas[2] = ad.arma3;
                                    ParametrosJuego.armasBloqueadas[3] = ad.arma4;
                                }
                            }
                        }
                        //se acaba de cambiar de jugador se aseguran los privilegios necesarios
                        if (ParametrosJuego.compartirPuntuaciones && ParametrosJuego.signedJugador.IsSignedInToLive && ParametrosJuego.signedJugador.Privileges.AllowOnlineSessions)
                        {
                            ParametrosJuego.GamerTagPermitidoP2P = true;//gamer tag con privilegio para intercambiar puntuaciones
                            //si se sincronizaba con el jugador anterior se para, para iniciarlo con este
                            if (!ParametrosJuego.mSyncManager.isStopping() && ParametrosJuego.mSyncManager.Enabled)
                            {
                                ParametrosJuego.mSyncManager.stop(null, true);
                            }
                            //si esta parado se inicia el sync
                            if (!ParametrosJuego.mSyncManager.isStopping() && !ParametrosJuego.mSyncManager.Enabled)
                            {
                                if (!Guide.IsTrialMode)
                                {
                                    ParametrosJuego.mSyncManager.start(ParametrosJuego.signedJugador, ParametrosJuego.mScores);
                                }
                                else
                                {
                                    ParametrosJuego.GamerTagPermitidoP2P = false;//gamer tag con privilegio para intercambiar puntuaciones
                                }
                            }
                        }
                        else
                        {
                            //se tiene que proceder a parar la sincronizacion solo si se estaba sincronizando
                            if (!ParametrosJuego.mSyncManager.isStopping() && ParametrosJuego.mSyncManager.Enabled)
                            {
                                ParametrosJuego.GamerTagPermitidoP2P = false;//gamer tag con privilegio para intercambiar puntuaciones
                                ParametrosJuego.mSyncManager.stop(null, false);
                            }
                        }
                    }

                } 
                #endregion
                
            }
        }

        /// <summary>
        /// Event handler for when the Play Game menu entry is selected.
        /// </summary>
        void NormalSelect(object sender, PlayerIndexEventArgs e)
        {
            // The mode flag and the player data are set before MenuSelecArma is created, so the
            // rifle menu is built after the current profile's unlocks are in place.
            ParametrosJuego.modoPerfectChot =false;

            compruebaElJugador();

            ScreenManager.AddScreen(new MenuSelecArma(), e.PlayerIndex);
            
        }
        void PerfectShotSelect(object sender, PlayerIndexEventArgs e)
        {
            // Perfect Shot mode is only entered outside trial mode. In a trial, selecting it does
            // nothing.
            if (!Guide.IsTrialMode)
            {
                ParametrosJuego.modoPerfectChot = true;
                
                compruebaElJugador();

                ScreenManager.AddScreen(new MenuSelecArma(), e.PlayerIndex);
            }
        }
        #endregion

        public override void Draw(GameTime gameTime)
        {
            // Dibuja la pantalla de Menu
            base.Draw(gameTime);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            GraphicsDevice graphics = ScreenManager.GraphicsDevice;

            spriteBatch.Begin();

            // menuActivo holds the highlighted entry's Text and must match "PERFECTSHOT" exactly.
            if (menuActivo == "PERFECTSHOT")
            {
                spriteBatch.DrawString(ScreenManager.Font, "this game mode you have to get bullseyes or you'll lose a life,\nthe game ends when  all lifes you lose or if the time is up.\nYou'll get a life in each bonus round.\n\nOnly for expert snipers.", 
                    new Vector2(100, 550), Color.White * TransitionAlpha);
                    
            }
            else
            {
                spriteBatch.DrawString(ScreenManager.Font, "this game mode will test your aiming skills,\nyou get a score multiplier for hitting consecutive bullseyes,\nthe game ends when  the time is up.", 
                    new Vector2(100, 550), Color.White * TransitionAlpha);
            }
            if (Guide.IsTrialMode)
            {
                // The label is drawn at a fixed position and does not follow the entry layout.
                spriteBatch.DrawString(ScreenManager.Font, " ( full version )", new Vector2(350, 248), Color.White * TransitionAlpha);
            }

            spriteBatch.End();
            
        }

        
    }
}
