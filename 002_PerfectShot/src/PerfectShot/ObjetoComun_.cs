/*
 * Declares plain enums and data structs with no methods or logic: level scenery, phase and round
 * states, sprite orientation styles, screen transition states, weapon types, bonus states, local
 * score-table rows, hit information and score-table kinds.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using DigitalRune.Physics;
using PerfectShot;

namespace PerfectShot
{
    public enum Escenario
    {
        nivelBase,
        nivelEdificio,
        nivelBonus
    }

    public enum estadoFase1
    {
        /// <summary>
        /// Giving fin the explicit value 0 makes espera 1 and start 2, and makes
        /// default(estadoFase1) equal fin.
        /// </summary>
        fin=0,
        espera,
        start
    }

    public struct datoTablaLocal
    {
        public string nombre;
        public int puntuacion;
        public int ronda;
        public int level;
        public int arma;
    }


    public enum FasesDianas
    {
        /// <summary>
        /// Numbering starts at 0 and rises by one, so the bonus rounds take the odd values 1, 3, 5
        /// and 7 between the target phases, fin is 8 and reinicia is 9.
        /// </summary>
        LevantaTodas = 0,
        bonusRonda1,
        LevantaUna,
        bonusRonda2,
        LevantaTodasMovimiento,
        bonusRonda3,
        LevantaUnaMovimiento,
        bonusRonda4,
        fin,
        reinicia

    };





    public enum EstiloSprite
    {
        Siempre_Camara,
        Angulos_X4,
        Angulos_X8,
    }

    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }

    public enum tiposDeArmas
    {
        m40a3,
        gol,
        sv98,
        m82a1,
    };

    public enum EstadoFase
    {
        bonusScore,
        fundido,
        transicionVisible,
        start,
        negro,
        visible
    };

    public enum EstadoBonos
    {
        activo,
        inactivo,
        espera
    };
    public struct InfoImpactos
    {
        public RigidBody diana;
        public Vector3 posicionImpacto;
        public int anguloX;
        public int anguloY;
    }

    public enum TipoTabla
    {
        /// <summary>
        /// Starting at 1 makes World 2 and Friends 3, so default(TipoTabla), which is 0, matches no
        /// named member.
        /// </summary>
        local = 1,
        World,
        Friends
    }







}
