namespace PerfectShot
{
    #region Usings
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;
    using RREngine.RREngineCamera;

    #endregion

    /// <summary>
    /// Esta clase controla al jugador visualizando en pantalla y creando la matriz apropiada.
    /// Actualización por frame de las distintas variables que intervienen en el tiro y el manejo de camara.
    /// </summary>
    class player
    {
        #region Fields
        /// <summary>
        /// Nos creamos una camara para poder visionar partes del mapa desde diferentes perspectivas.
        /// </summary>
        private RRCamaraInicial camara;

        /// <summary>
        /// Angulo auxiliar para nuestros calculos en el eje X
        /// </summary>
        public float anguloX = 0f;

        /// <summary>
        /// Angulo auxiliar para nuestros calculos en el eje Y
        /// </summary>
        public float anguloY = 0f;

        /// <summary>
        /// Numero de vidas del jugador en el modo Campaña. Si las gasta todas
        /// vuelve a la primera parte del juego.
        /// </summary>
        public int vidas = 3;

        /// <summary>
        /// Indica si la camara se mueve libremente por el mapa.
        /// </summary>
        public bool camaraLibre = true;

        #region Camara Normal

        /// <summary>
        /// Velocidad de desplazamiento del centro de mira en la pantalla.
        /// </summary>
        private float velocidadFactor = 0.8f;

        //Ángulos auxiliares para crear la sensación de retención
        //de aire del jugador, para una mayor precisión de la mira.

        /// <summary>
        /// Angulo auxiliar para simular la retención de aire en el eje X
        /// con el jugador pulsado. Este es el ángulo por defecto.
        /// </summary>
        private float reAnguloXDefault = 0.004f;

        /// <summary>
        /// Angulo auxiliar para simular la retención de aire en el eje Y
        /// con el jugador pulsado. Este es el ángulo por defecto.
        /// </summary>
        private float reAnguloYDefault = 0.005f;

        /// <summary>
        /// Angulo auxiliar para simular la retención de aire en el eje X
        /// con el jugador pulsado. Este es el ángulo que aplicaremos
        /// si el jugador tiene pulsado el Stick Izquierdo.
        /// </summary>
        private float reAnguloXRespiracion = 0.006f;

        /// <summary>
        /// Angulo auxiliar para simular la retención de aire en el eje Y
        /// con el jugador pulsado. Este es el ángulo que aplicaremos
        /// si el jugador tiene pulsado el Stick Izquierdo.
        /// </summary>
        private float reAnguloYRespiracion = 0.007f;

        /// <summary>
        /// Aplicaremos estos ángulos en el eje X a la hora de aplicar
        /// la sensación de retención de aire del jugador.
        /// </summary>
        public float reAnguloX = 0.004f;

        //Aplicaremos estos ángulos en el eje Y a la hora de aplicar
        //la sensación de retención de aire del jugador.
        private float reAnguloY = 0.0006f;
        #endregion

        /// <summary>
        /// Guardamos las coordenadas del arma del jugador.
        /// </summary>
        private Vector3 posicionCamara;

        #region Retención de aire
        /// <summary>
        /// Guarda si el jugador esta reteniendo la respiración.
        /// </summary>
        private bool respiracion;

        /// <summary>
        /// Guardamos el tiempo de respiración si el jugador ha pulsado 
        /// Stick Izquierdo.
        /// </summary>
        private int time = 0;

        /// <summary>
        /// Guarda si el jugador tiene que esperar a que se recupere el tiempo
        /// de respiración para aplicar la respiración necesaria para que
        /// la mira sea estable.
        /// </summary>
        private bool tiempoRespiracionEspera;
        #endregion

        #region Disparo

        /// <summary>
        /// Numero aleatorio utilizado para aplicar retroceso en el eje X al arma.
        /// </summary>
        private Random r = new Random();

        /// <summary>
        /// Movimiento utilizado para aplicar retroceso en el arma.
        /// </summary>
        private Vector3 retroceso = Vector3.Zero;

        /// <summary>
        /// Movimiento total de retroceso del arma.
        /// </summary>
        private Vector3 retrocesoTotal = Vector3.Zero;

        /// <summary>
        /// Movimiento utilizado para mover la mira del arma en función
        /// del tiempo que ha sido pulsado y la precisión inicial del arma.
        /// </summary>
        private Vector3 precisionInicio = new Vector3(0.008f, 0.008f, 0.0f);

        // Indica cual es el movimiento de la mira que se aplica en el arma.
        public Vector3 precision = new Vector3(0.008f, 0.008f, 0.0f);

        /// <summary>
        /// Guardamos las coordenadas en el eje X de retroceso del arma.
        /// </summary>
        public float mx = 0f;

        /// <summary>
        /// Guardamos las coordenadas en el eje Y de retroceso del arma.
        /// </summary>
        public float my = 0f;

        /// <summary>
        /// Guarda si el jugador esta retrocediendo por haber disparado.
        /// </summary>
        private bool retrocesoActivo;

        /// <summary>
        /// Indica si el arma esta utilizando la mira de aumento o no.
        /// </summary>
        public bool UtilizaMira;

        /// <summary>
        /// Guarda si la mira del arma tiene que desviarse por utilizar
        /// la mira de bengalas.
        /// </summary>
        public bool desviacionMira;

        /// <summary>
        /// Guarda si el jugador esta recuperando el retroceso ocasionado por
        /// un disparo.
        /// </summary>
        public bool retrocesoVuelve;

        /// <summary>
        /// Guarda si la mira del arma tiene que volverse inestable.
        /// </summary>
        public bool movimietoInestable;   

        /// <summary>
        /// Variables utilizadas en la detección de la matriz de colisiones de los impactos.
        /// </summary>
        public Matrix viewImpactos;

        /// <summary>
        /// Variables utilizadas en la detección de la matriz de colisiones de los impactos.
        /// </summary>
        private float _yaw;

        /// <summary>
        /// Variables utilizadas en la detección de la matriz de colisiones de los impactos.
        /// </summary>
        private float _pitch;

        /// <summary>
        /// Guarda el movimiento total en el eje X de la camara en la detección de la matriz
        /// de colisiones de los impactos.
        /// </summary>
        private float totalPitch;

        /// <summary>
        /// Guarda el movimiento total en el eje Y de la camara en la detección de la matriz
        /// de colisiones de los impactos.
        /// </summary>
        private float totalYaw;

        /// <summary>
        /// Guarda si el jugador ha disparado.
        /// </summary>
        public bool disparo = false;

        /// <summary>
        /// Guarda el estado anterior de la arma para saber si el disparo se ha producido
        /// sin llegar a su total presión.
        /// </summary>
        private GamePadState antiguoEstado;

        /// <summary>
        /// Guarda el estado actual del mando para saber si el disparo se ha producido
        /// sin llegar a su total presión.
        /// </summary>
        private GamePadState actualEstado;

        /// <summary>
        /// Guarda el tiempo desde que se pulso el disparador hasta que
        /// llega a su total presión para obtener la mejor precisión posible.
        /// </summary>
        private float timeDisparo = 0f;

        /// <summary>
        /// Creamos una variable de óptica para el arma en cuestión
        /// </summary>
        private M82A1 _m82a1;

        /// <summary>
        /// Creamos una variable de óptica para el arma en cuestión
        /// </summary>
        private SV98 _sv98;

        /// <summary>
        /// Creamos una variable de óptica para el arma en cuestión
        /// </summary>
        private Gol _gol;

        /// <summary>
        /// Creamos una variable de óptica para el arma en cuestión
        /// </summary>
        private M40A3 _m40a3;

        /// <summary>
        /// Guarda el tiempo para que acabe la cadencia de fuego entre disparo
        /// y disparo. Y aplicar este tiempo de espera al siguiente.
        /// </summary>
        private float tiempoSiguienteDisparo = 0f;
        #endregion

        //Variables auxiliares utilizadas para controlar el tiempo y
        //controlar la precisión del arma seleccionada.
        private float empiezaPulsar;
        #endregion

        #region Constructor
        /// <summary>
        /// Builds all four weapon objects, but only the one matching ValoresArma.armaActualJugador
        /// is initialised. The initial view uses zero yaw and pitch, so the camera starts looking
        /// straight along its translation from cam.Posicion.
        /// </summary>
        public player(RRCamaraInicial cam)
        {
            _m82a1 = new M82A1();
            _sv98 = new SV98();
            _gol = new Gol();
            _m40a3 = new M40A3();

            // A weapon type not listed here leaves every weapon uninitialised. No exception is
            // raised.
            switch (ValoresArma.armaActualJugador)
            {
                case tiposDeArmas.m82a1:
                    _m82a1.inicializaArma();
                    break;
                case tiposDeArmas.sv98:
                    _sv98.inicializaArma();
                    break;
                case tiposDeArmas.gol:
                    _gol.inicializaArma();
                    break;
                case tiposDeArmas.m40a3:
                    _m40a3.inicializaArma();
                    break;
            }         

            this.camara = cam;
            posicionCamara = cam.Posicion;
            this.anguloX = 0f;
            this.anguloY = 0f;
            this.velocidadFactor = 0.8f;
            this.respiracion = false;
            this.time = 0;
            this.tiempoRespiracionEspera = false;
            this.reAnguloXDefault = 0.004f;
            this.reAnguloYDefault = 0.005f;
            this.reAnguloXRespiracion = 0.006f;
            this.reAnguloYRespiracion = 0.007f;
            this.reAnguloX = 0.004f;
            this.reAnguloY = 0.0006f;
            this.mx = 0f;
            this.my = 0f;
            _yaw = 0f;
            _pitch = 0f;
            this.totalPitch = 0f;
            this.totalYaw = 0f;
            this.disparo = false;
            retroceso = Vector3.Zero;
            retrocesoTotal = Vector3.Zero;
            this.retrocesoActivo = false;
            this.UtilizaMira = false;
            this.precisionInicio = new Vector3(0.008f, 0.008f, 0.0f);
            this.precision = new Vector3(0.008f, 0.008f, 0.0f);
            this.desviacionMira = false;
            this.retrocesoVuelve = false;
            this.movimietoInestable = false;
            timeDisparo = 0f;
            // A field of view of 1 radian with aspect ratio 1 is the unzoomed projection, the same
            // one update applies while the left trigger is released. The far plane is fixed at
            // 20000.
            cam.projection = Matrix.CreatePerspectiveFieldOfView(1f, 1f, cam.NearPlane, 20000);
            // Translation comes first and then yaw, then pitch. With XNA row vectors, the world is
            // moved to the camera origin before it is rotated, so the camera turns in place.
            cam.view = Matrix.CreateTranslation(-posicionCamara) * Matrix.CreateRotationY(totalYaw) *
            Matrix.CreateRotationX(totalPitch);
            // The world matrix is kept as the inverse of the view, so both always describe the
            // same camera.
            cam.world = Matrix.Invert(cam.view);
            tiempoSiguienteDisparo = 0f;
        }
        #endregion

        /// <summary>
        /// Resetea las variables del jugador a las de por defecto.
        /// </summary>
        public void resetJugador()
        {
            // Clearing the fire-rate countdown lets the first trigger pull after a reset fire at
            // once.
            tiempoSiguienteDisparo = 0f;

            // Only the current weapon is re-initialised. The others keep whatever state they had.
            switch (ValoresArma.armaActualJugador)
            {
                case tiposDeArmas.m82a1:
                    _m82a1.inicializaArma();
                    break;
                case tiposDeArmas.sv98:
                    _sv98.inicializaArma();
                    break;
                case tiposDeArmas.gol:
                    _gol.inicializaArma();
                    break;
                case tiposDeArmas.m40a3:
                    _m40a3.inicializaArma();
                    break;
            }
            this.anguloX = 0f;
            this.anguloY = 0f;
            this.velocidadFactor = 0.8f;
            this.respiracion = false;
            this.time = 0;
            this.tiempoRespiracionEspera = false;
            this.reAnguloXDefault = 0.004f;
            this.reAnguloYDefault = 0.005f;
            this.reAnguloXRespiracion = 0.006f;
            this.reAnguloYRespiracion = 0.007f;
            this.reAnguloX = 0.004f;
            this.reAnguloY = 0.0006f;
            this.mx = 0f;
            this.my = 0f;
            _yaw = 0f;
            _pitch = 0f;
            this.totalPitch = 0f;
            this.totalYaw = 0f;
            this.disparo = false;
            retroceso = Vector3.Zero;
            retrocesoTotal = Vector3.Zero;
            this.retrocesoActivo = false;
            this.UtilizaMira = false;
            this.precisionInicio = new Vector3(0.008f, 0.008f, 0.0f);
            this.precision = new Vector3(0.008f, 0.008f, 0.0f);
            this.desviacionMira = false;
            this.retrocesoVuelve = false;
            this.movimietoInestable = false;
            timeDisparo = 0f;
            // Rebuilds the camera with the stored posicionCamara and zeroed angles, so the view
            // returns to its starting orientation.
            camara.projection = Matrix.CreatePerspectiveFieldOfView(1f, 1f, camara.NearPlane, 20000);
            camara.view = Matrix.CreateTranslation(-posicionCamara) * Matrix.CreateRotationY(totalYaw) *
            Matrix.CreateRotationX(totalPitch);
            camara.world = Matrix.Invert(camara.view);
        }

        #region Update
        /// <summary>
        /// Expects one call per frame. The previous pad state comes from the prior call, so edge
        /// detection (trigger crossing 1, stick release) only works if no frame is skipped.
        /// </summary>
        public void update(GameTime gameTime, PlayerIndex mandoJugador)
        {
            //Actualizamos los estados del jugador.
            this.antiguoEstado = this.actualEstado;
            // This is the only place actualEstado is read. Every edge test below compares it with
            // the state saved on the previous call.
            this.actualEstado = GamePad.GetState(mandoJugador);

            //Control de tiempo de cadencia de fuego.
            tiempoSiguienteDisparo -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            #region Respiración
            // Steadiness from holding breath can only start once the stick has been released for a
            // frame after recoil ends, because the end of recoil sets movimietoInestable.
            if (antiguoEstado.Buttons.LeftStick != ButtonState.Pressed)
            {
                this.movimietoInestable = false;
            }
            //Aplicamos la respiración del jugador al arma.
            if (actualEstado.Buttons.LeftStick == ButtonState.Pressed)
            {
                // Each frame the stick is held, sway shrinks by valorCentrarMiraConAire toward
                // zero. After segundosPierdeAire whole seconds the breath runs out, and the sway
                // jumps to the exhausted maximums.
                if (tiempoRespiracionEspera == false && movimietoInestable == false)
                {
                    respiracion = true;
                    reAnguloX -= ValoresArma.valorCentrarMiraConAire;
                    if (reAnguloX < 0f)
                    {
                        reAnguloX = 0f;
                    }
                    reAnguloY -= ValoresArma.valorCentrarMiraConAire;
                    if (reAnguloY < 0f)
                    {
                        reAnguloY = 0f;
                    }
                    if (time == 0)
                    {
                        // The time is stored in whole seconds, so a breath that starts during the
                        // first second of the game stores 0. The next frame then treats it as
                        // unset and restarts it.
                        time = (int)gameTime.TotalGameTime.TotalSeconds;
                    }
                    else
                    {
                        if (time + ValoresArma.segundosPierdeAire < (int)gameTime.TotalGameTime.TotalSeconds)
                        {
                            tiempoRespiracionEspera = true;
                            reAnguloX = ValoresArma.maximoAnguloRespiracionAgotadaX;
                            reAnguloY = ValoresArma.maximoAnguloRespiracionAgotadaY;
                        }
                    }
                }
                // The cosine and sine at different frequencies (4 and 3) trace a Lissajous-like
                // sway. Halving the accumulated angle each frame damps it. For example, a steady
                // input a settles at a, since x = (x + a) / 2 converges to a.
                anguloX += (reAnguloX * (float)Math.Cos(gameTime.TotalGameTime.TotalSeconds * 4) / 2.0f);
                anguloX -= anguloX / 2;
                anguloY += (reAnguloY * (float)Math.Sin(gameTime.TotalGameTime.TotalSeconds * 3) / 2.0f);
                anguloY -= anguloY / 2;
            }
            else
            {
                respiracion = false;
                time = 0;
                if (tiempoRespiracionEspera == true)
                {
                    // Recovery only runs after the breath is exhausted. The sway steps down by
                    // valorRecuperacionAire per frame and is clamped at the pulse maximums.
                    if (reAnguloX > ValoresArma.maximoAnguloPulsoX)
                    {
                        reAnguloX -= ValoresArma.valorRecuperacionAire;
                        if (reAnguloX < ValoresArma.maximoAnguloPulsoX)
                        {
                            reAnguloX = ValoresArma.maximoAnguloPulsoX;
                        }
                    }
                    if (reAnguloY > ValoresArma.maximoAnguloPulsoY)
                    {
                        reAnguloY -= ValoresArma.valorRecuperacionAire;
                        if (reAnguloY < ValoresArma.maximoAnguloPulsoY)
                        {
                            reAnguloY = ValoresArma.maximoAnguloPulsoY;
                        }
                    }
                    // Exact float equality holds here because both values were clamped to those
                    // constants just above. Only then can breath be held again.
                    if (reAnguloX == ValoresArma.maximoAnguloPulsoX && reAnguloY == ValoresArma.maximoAnguloPulsoY)
                    {
                        tiempoRespiracionEspera = false;
                        time = 0;
                    }
                }
            }
            #endregion

            #region Camara Normal o Camara Mira

            // The left trigger past 0.3 means the scope is in use. The narrow field of view from
            // valorZoom gives the zoom, and the thumbstick speed factor drops to 1, compared with
            // 8 without the scope.
            if (actualEstado.Triggers.Left > 0.3f)
            {
                PerfectShotGame.pintaMiral = true;
                this.velocidadFactor = 1f;
                camara.Angle = 0.5f;
                if (respiracion == false)
                {
                    // Without held breath the sway still applies. reAngulo grows by 0.0003 per
                    // frame up to the pulse maximum, so the scope drifts more the longer it is
                    // held.
                    anguloX += (reAnguloX * (float)Math.Cos(gameTime.TotalGameTime.TotalSeconds * 4) / 2.0f);
                    anguloX -= anguloX / 2;
                    anguloY += (reAnguloY * (float)Math.Sin(gameTime.TotalGameTime.TotalSeconds * 3) / 2.0f);
                    anguloY -= anguloY / 2;
                    if (tiempoRespiracionEspera == false)
                    {
                        if (reAnguloX < ValoresArma.maximoAnguloPulsoX)
                        {
                            reAnguloX += 0.0003f;
                            if (reAnguloX > ValoresArma.maximoAnguloPulsoX)
                            {
                                reAnguloX = ValoresArma.maximoAnguloPulsoX;
                            }
                        }
                        if (reAnguloY < ValoresArma.maximoAnguloPulsoY)
                        {
                            reAnguloY += 0.0003f;
                            if (reAnguloY > ValoresArma.maximoAnguloPulsoY)
                            {
                                reAnguloY = ValoresArma.maximoAnguloPulsoY;
                            }
                        }
                    }
                }
                if (camaraLibre == false)
                {
                    // A fixed eye height of 1.6 at z = 30 is used when the camera is not free,
                    // both with and without the scope.
                    posicionCamara = new Vector3(0, 1.6f, 30f);
                }                
                // The first argument is the vertical field of view and the second, PiOver2, is the
                // aspect ratio, so a smaller valorZoom means a stronger zoom.
                camara.projection = Matrix.CreatePerspectiveFieldOfView(
                    ValoresArma.valorZoom,
                    MathHelper.PiOver2,
                    camara.NearPlane,
                    20000);
            }
            else
            {
                // Leaving the scope clears the sway and, unless breath is exhausted, resets it to
                // a small 0.0001 so the next zoom starts almost still.
                time = 0;
                respiracion = false;
                anguloX = 0f;
                anguloY = 0f;
                if (tiempoRespiracionEspera == false)
                {
                    reAnguloY = 0.0001f;
                    reAnguloX = 0.0001f;
                }
                PerfectShotGame.pintaMiral = false;
                this.velocidadFactor = 8f;
                if (camaraLibre == false)
                {
                    posicionCamara = new Vector3(0, 1.6f, 30f);
                }
                camara.projection = Matrix.CreatePerspectiveFieldOfView(
                    1f,
                    1f,
                    camara.NearPlane,
                    20000);
            }

            #endregion

            // Firing and reloading are only handled while no reload is in progress and the
            // magazine is not flagged empty.
            if (ValoresArma.cambioCargado == false && ValoresArma.sinBalas == false)
            {
                #region Disparo
                if (ValoresArma.sueltaGatillo == false)
                {
                    if (tiempoSiguienteDisparo <= 0)
                    {
                        //Si esta pulsado el gatillo empieza la cuenta
                        if (antiguoEstado.Triggers.Right > 0.8f)
                        {
                            // Ticks / 1e8 counts 1/10000 of a second per unit, with 10,000,000
                            // ticks per second. For example, a 16.67 ms frame adds about 0.00167.
                            timeDisparo += (float)gameTime.ElapsedGameTime.Ticks / 100000000f;
                        }
                        //Empieza la pulsar el disparador
                        if (antiguoEstado.Triggers.Right < 1f)
                        {
                            // A shot fires only on the frame the right trigger first reaches full
                            // press. Holding it does not repeat the shot.
                            if (actualEstado.Triggers.Right >= 1f)
                            {
                                // empiezaPulsar is never assigned here, so this subtracts its
                                // default of 0.
                                timeDisparo -= empiezaPulsar;                    
                                //Aplicamos la imprecisión del arma en la precisión de la mira.
                                if (timeDisparo < ValoresArma.tiempoPrecisionDisparo)
                                {
                                    // A shorter squeeze gives a larger deviation, because
                                    // precision is inversely proportional to timeDisparo. At or
                                    // above tiempoPrecisionDisparo the deviation is zero. The zero
                                    // case divides by 0.00005 instead, to avoid a division by
                                    // zero.
                                    if (timeDisparo != 0)
                                    {
                                        precision.X = ValoresArma.precisionInicio.X / timeDisparo * 2 * (float)gameTime.ElapsedGameTime.TotalSeconds;
                                        precision.Y = ValoresArma.precisionInicio.Y / timeDisparo * 2 * (float)gameTime.ElapsedGameTime.TotalSeconds;
                                    }
                                    else
                                    {
                                        precision.X = ValoresArma.precisionInicio.X / 0.00005f * (float)gameTime.ElapsedGameTime.TotalSeconds;
                                        precision.Y = ValoresArma.precisionInicio.Y / 0.00005f * (float)gameTime.ElapsedGameTime.TotalSeconds;
                                    }
                                }
                                else
                                {
                                    precision = Vector3.Zero;
                                }

                                timeDisparo = 0;
                                disparo = true;

                                // This starts the fire-rate countdown in milliseconds. It is
                                // decremented at the top of every update.
                                tiempoSiguienteDisparo = ValoresArma.tiempoParaSiguienteDisparo;
                                // This blocks further shots until the trigger is seen fully
                                // released (value 0).
                                ValoresArma.sueltaGatillo = true;

                                if (actualEstado.Triggers.Left > 0.3f)
                                {
                                    UtilizaMira = true;
                                }
                                else
                                {
                                    UtilizaMira = false;
                                }
                                //Aplicamos el retroceso del arma 
                                if (retrocesoActivo == false)
                                {
                                    retrocesoActivo = true;
                                    retrocesoVuelve = false;
                                }
                                // Firing during recoil restarts the upward kick instead of letting
                                // it return.
                                if (retrocesoActivo == true)
                                {
                                    retrocesoVuelve = false;
                                }
                                // A hip shot, taken without the scope overlay, is flagged to
                                // deviate the aim.
                                if (PerfectShotGame.pintaMiral == false)
                                {
                                    desviacionMira = true;
                                }
                                else
                                {
                                    desviacionMira = false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    //Comprobación del tiempo de cadencia de disparo.
                    if (antiguoEstado.Triggers.Right == 0)
                    {
                        ValoresArma.sueltaGatillo = false;
                    }
                }
                #endregion

                //Recargamos el arma
                if (ValoresArma.cambioCargado == false && ValoresArma.balasCargador < ValoresArma.maximasBalas
                    && ValoresArma.numeroBalasRecamara > 0)
                {
                    if (actualEstado.Buttons.X == ButtonState.Pressed)
                    {
                        ValoresArma.cambioCargado = true;
                        ValoresArma.disparaSinBalas = false;
                    }
                }
            }
            else
            {
                //Recamara vacia si quedan balas en la recamara.
                if (ValoresArma.cambioCargado == false && ValoresArma.numeroBalasRecamara > 0)
                {
                    if (actualEstado.Buttons.X == ButtonState.Pressed)
                    {
                        ValoresArma.cambioCargado = true;
                        ValoresArma.disparaSinBalas = false;
                    }
                    else
                    {
                        //Sonido de no se oprime el gatillo para que el arma dispare
                        if (antiguoEstado.Triggers.Right < 1f)
                        {
                            if (actualEstado.Triggers.Right >= 1f)
                            {
                                ValoresArma.disparaSinBalas = true;
                            }
                        }
                    }
                }
            }

            #region Camara

            //Calculos para moverse por el mapa utilizando la camara libre.
            float timeDelta = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // This reads the pad again instead of using actualEstado, so the stick values may come
            // from a later poll than the button edges.
            GamePadState state = GamePad.GetState(mandoJugador);

            // Dividing by 18 and scaling by velocidadFactor and seconds gives slow aim. Yaw is
            // limited to ±30°.
            float posX = (float)state.ThumbSticks.Right.X / 18f;
            _yaw += posX * velocidadFactor * timeDelta;
            _yaw = MathHelper.Clamp(_yaw, -MathHelper.Pi / 6f, MathHelper.Pi / 6f);
            totalYaw = _yaw + anguloX + retrocesoTotal.X;

            float posY;
            if (ParametrosJuego.movimientoInvertido == false)
            {
                posY = (float)GamePad.GetState(mandoJugador).ThumbSticks.Right.Y / 18f;
            }
            else
            {
                posY = -(float)GamePad.GetState(mandoJugador).ThumbSticks.Right.Y / 18f;
            }
            // Pitch is limited to ±45°, both from stick input alone and after sway and recoil are
            // added.
            _pitch -= posY * velocidadFactor * timeDelta;
            _pitch = MathHelper.Clamp(_pitch, -MathHelper.PiOver4, MathHelper.PiOver4);
            totalPitch = anguloY + _pitch - retrocesoTotal.Y;
            totalPitch = MathHelper.Clamp(totalPitch, -MathHelper.PiOver4, MathHelper.PiOver4);

            // The yaw total, including sway and recoil, is clamped to ±30° again before the view
            // is built.
            totalYaw = MathHelper.Clamp(totalYaw, -MathHelper.Pi / 6f, MathHelper.Pi / 6f);

            camara.view = Matrix.CreateTranslation(-posicionCamara) * Matrix.CreateRotationY(totalYaw) *
            Matrix.CreateRotationX(totalPitch);
            camara.world = Matrix.Invert(camara.view);

            //Retroceso del arma con disparo.
            if (retrocesoActivo == true)
            {
                // Recoil rises at velocidadRetroceso per second until both axes of this kick pass
                // maximoRetroceso. It then returns at velocidadRetrocesoRecuperacion.
                if (retrocesoVuelve == false)
                {
                    retroceso.X += ValoresArma.velocidadRetroceso * (float)gameTime.ElapsedGameTime.TotalSeconds;
                    retroceso.Y += ValoresArma.velocidadRetroceso * (float)gameTime.ElapsedGameTime.TotalSeconds;

                    // retrocesoTotal keeps the offset accumulated over repeated shots, while
                    // retroceso counts only the current kick.
                    retrocesoTotal.X += ValoresArma.velocidadRetroceso * (float)gameTime.ElapsedGameTime.TotalSeconds;
                    retrocesoTotal.Y += ValoresArma.velocidadRetroceso * (float)gameTime.ElapsedGameTime.TotalSeconds;

                    if (retroceso.X > ValoresArma.maximoRetroceso && retroceso.Y > ValoresArma.maximoRetroceso)
                    {
                        retroceso = Vector3.Zero;
                        retrocesoActivo = true;
                        retrocesoVuelve = true;
                    }
                }
                else
                {
                    retrocesoTotal.X -= ValoresArma.velocidadRetrocesoRecuperacion * (float)gameTime.ElapsedGameTime.TotalSeconds;
                    retrocesoTotal.Y -= ValoresArma.velocidadRetrocesoRecuperacion * (float)gameTime.ElapsedGameTime.TotalSeconds;

                    // Recovery ends only when both axes reach zero or below. The sight is then
                    // marked unstable, and breath cannot steady it until the stick is released.
                    if (retrocesoTotal.X <= 0.0f && retrocesoTotal.Y <= 0.0f)
                    {
                        retroceso = Vector3.Zero;
                        retrocesoTotal = Vector3.Zero;
                        retrocesoActivo = false;
                        retrocesoVuelve = false;
                        this.movimietoInestable = true;
                        if(tiempoRespiracionEspera == false)
                        {
                            reAnguloX = ValoresArma.maximoAnguloPulsoX;
                            reAnguloY = ValoresArma.maximoAnguloPulsoY;
                        }
                    }
                }
            }

            #endregion

            // The free camera is driven on top of the view built above. camara.Update runs after
            // its own rotations and movement.
            if (camaraLibre == true)
            {
                // Rota la camara.
                Vector2 rotation = GamePad.GetState(mandoJugador).ThumbSticks.Right;
                // Stick input is scaled per millisecond, so the speed does not depend on frame
                // rate.
                camara.RotaX(rotation.X * 0.005f * (float)gameTime.ElapsedGameTime.TotalMilliseconds);
                camara.RotaY(rotation.Y * 0.005f * (float)gameTime.ElapsedGameTime.TotalMilliseconds);

                // Desplaza.
                Vector2 movement = GamePad.GetState(mandoJugador).ThumbSticks.Left;
                camara.Avanza(movement.Y * 0.04f * (float)gameTime.ElapsedGameTime.TotalMilliseconds);
                camara.Desplaza(movement.X * 0.04f * (float)gameTime.ElapsedGameTime.TotalMilliseconds);
                camara.Update();                
            }
        #endregion
        }
    }
}
