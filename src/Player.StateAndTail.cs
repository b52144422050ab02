/*
 * Switches the player's trail effect among seven particle-emitter transforms and keeps the chosen
 * one in m_tfTail. SetTail records the requested type, turns off emission on every tail except the
 * one that type selects, and then stores the selected transform. Types 21 to 25 all share the
 * second tail and differ only in the texture put on its material, so moving between them changes
 * the look without touching that tail's emission. It ends by nudging the chosen tail along local z
 * by an amount scaled by s_nDir. The ePlayerState enum declared here is not referenced in this
 * file.
 */
using UnityEngine;

public partial class Player : MonoBehaviour {
    /// <summary>
    /// Members after STAND take consecutive values, so IDLE is 1 and EATEN is 16; inserting or
    /// reordering members shifts every later value, which matters wherever these states are cast to
    /// or from integers or stored as numbers.
    /// </summary>
    public enum ePlayerState {
        STAND = 0,
        IDLE,
        WALK,
        JUMP,
        ATTACK,
        RENEW,
        JUMPATK,
        THROW,
        CARRY,
        CARRYWALK,
        CARRYJUMP,
        PICKUP,
        BOUNCE,
        HURT,
        DIE,
        WIN,
        EATEN
    }

    /// <summary>
    /// Selects the active tail by type and silences the rest. The recognised types are 1, 3 to 7
    /// and 21 to 25; any other value, including 0 or 2, takes the default branch, which behaves
    /// exactly like type 1. Each of m_tfTail1 to m_tfTail7 that the chosen branch touches must be
    /// assigned and carry a ParticleEmitter, or the access throws. Emission is only ever switched
    /// off here; the selected tail's emit flag is left as it was.
    /// </summary>
    void SetTail(short nTailType)
    {
        // Stored before the switch and without filtering, so an unrecognised value such as 9 is
        // kept as 9 even though the tail falls back to m_tfTail1.
        m_nTailType = nTailType;
        switch (nTailType) {
            case 1:
                // Each branch turns off the six tails it does not select, writing emit only when
                // it is currently true.
                if (m_tfTail2.particleEmitter.emit) {
                    m_tfTail2.particleEmitter.emit = false;
                }
                if (m_tfTail3.particleEmitter.emit) {
                    m_tfTail3.particleEmitter.emit = false;
                }
                if (m_tfTail4.particleEmitter.emit) {
                    m_tfTail4.particleEmitter.emit = false;
                }
                if (m_tfTail5.particleEmitter.emit) {
                    m_tfTail5.particleEmitter.emit = false;
                }
                if (m_tfTail6.particleEmitter.emit) {
                    m_tfTail6.particleEmitter.emit = false;
                }
                if (m_tfTail7.particleEmitter.emit) {
                    m_tfTail7.particleEmitter.emit = false;
                }
                // Tail1 is the one transform this branch leaves untouched, so selecting type 1
                // again keeps its emission state as it was.
                m_tfTail = m_tfTail1;
                break;
                //水流泡---------------------------------------------------------------
            case 21:
                if (m_tfTail1.particleEmitter.emit) {
                    m_tfTail1.particleEmitter.emit = false;
                }
                if (m_tfTail3.particleEmitter.emit) {
                    m_tfTail3.particleEmitter.emit = false;
                }
                if (m_tfTail4.particleEmitter.emit) {
                    m_tfTail4.particleEmitter.emit = false;
                }
                if (m_tfTail5.particleEmitter.emit) {
                    m_tfTail5.particleEmitter.emit = false;
                }
                if (m_tfTail6.particleEmitter.emit) {
                    m_tfTail6.particleEmitter.emit = false;
                }
                if (m_tfTail7.particleEmitter.emit) {
                    m_tfTail7.particleEmitter.emit = false;
                }
                // The texture is set through renderer.material, so tail2 needs a renderer as well
                // as its emitter. The texture stays in place after switching away from these
                // types, since no other branch resets it.
                m_tfTail2.renderer.material.mainTexture = m_texWaterTail1;
                // m_tfTail now refers to m_tfTail2, so the offset at the end moves tail2 whichever
                // of the five textures is active.
                m_tfTail = m_tfTail2;
                break;
            case 22:
                if (m_tfTail1.particleEmitter.emit) {
                    m_tfTail1.particleEmitter.emit = false;
                }
                if (m_tfTail3.particleEmitter.emit) {
                    m_tfTail3.particleEmitter.emit = false;
                }
                if (m_tfTail4.particleEmitter.emit) {
                    m_tfTail4.particleEmitter.emit = false;
                }
                if (m_tfTail5.particleEmitter.emit) {
                    m_tfTail5.particleEmitter.emit = false;
                }
                if (m_tfTail6.particleEmitter.emit) {
                    m_tfTail6.particleEmitter.emit = false;
                }
                if (m_tfTail7.particleEmitter.emit) {
                    m_tfTail7.particleEmitter.emit = false;
                }
                m_tfTail2.renderer.material.mainTexture = m_texWaterTail2;
                m_tfTail = m_tfTail2;
                break;
            case 23:
                if (m_tfTail1.particleEmitter.emit) {
                    m_tfTail1.particleEmitter.emit = false;
                }
                if (m_tfTail3.particleEmitter.emit) {
                    m_tfTail3.particleEmitter.emit = false;
                }
                if (m_tfTail4.particleEmitter.emit) {
                    m_tfTail4.particleEmitter.emit = false;
                }
                if (m_tfTail5.particleEmitter.emit) {
                    m_tfTail5.particleEmitter.emit = false;
                }
                if (m_tfTail6.particleEmitter.emit) {
                    m_tfTail6.particleEmitter.emit = false;
                }
                if (m_tfTail7.particleEmitter.emit) {
                    m_tfTail7.particleEmitter.emit = false;
                }
                m_tfTail2.renderer.material.mainTexture = m_texWaterTail3;
                m_tfTail = m_tfTail2;
                break;
            case 24:
                if (m_tfTail1.particleEmitter.emit) {
                    m_tfTail1.particleEmitter.emit = false;
                }
                if (m_tfTail3.particleEmitter.emit) {
                    m_tfTail3.particleEmitter.emit = false;
                }
                if (m_tfTail4.particleEmitter.emit) {
                    m_tfTail4.particleEmitter.emit = false;
                }
                if (m_tfTail5.particleEmitter.emit) {
                    m_tfTail5.particleEmitter.emit = false;
                }
                if (m_tfTail6.particleEmitter.emit) {
                    m_tfTail6.particleEmitter.emit = false;
                }
                if (m_tfTail7.particleEmitter.emit) {
                    m_tfTail7.particleEmitter.emit = false;
                }
                m_tfTail2.renderer.material.mainTexture = m_texWaterTail4;
                m_tfTail = m_tfTail2;
                break;
            case 25:
                if (m_tfTail1.particleEmitter.emit) {
                    m_tfTail1.particleEmitter.emit = false;
                }
                if (m_tfTail3.particleEmitter.emit) {
                    m_tfTail3.particleEmitter.emit = false;
                }
                if (m_tfTail4.particleEmitter.emit) {
                    m_tfTail4.particleEmitter.emit = false;
                }
                if (m_tfTail5.particleEmitter.emit) {
                    m_tfTail5.particleEmitter.emit = false;
                }
                if (m_tfTail6.particleEmitter.emit) {
                    m_tfTail6.particleEmitter.emit = false;
                }
                if (m_tfTail7.particleEmitter.emit) {
                    m_tfTail7.particleEmitter.emit = false;
                }
                m_tfTail2.renderer.material.mainTexture = m_texWaterTail5;
                m_tfTail = m_tfTail2;
                break;
            // Types 3 to 7 map one to one onto m_tfTail3 to m_tfTail7; type 2 has no case of its
            // own and falls to default.
            case 3:
                if (m_tfTail1.particleEmitter.emit) {
                    m_tfTail1.particleEmitter.emit = false;
                }
                if (m_tfTail2.particleEmitter.emit) {
                    m_tfTail2.particleEmitter.emit = false;
                }
                if (m_tfTail4.particleEmitter.emit) {
                    m_tfTail4.particleEmitter.emit = false;
                }
                if (m_tfTail5.particleEmitter.emit) {
                    m_tfTail5.particleEmitter.emit = false;
                }
                if (m_tfTail6.particleEmitter.emit) {
                    m_tfTail6.particleEmitter.emit = false;
                }
                if (m_tfTail7.particleEmitter.emit) {
                    m_tfTail7.particleEmitter.emit = false;
                }
                m_tfTail = m_tfTail3;
                break;
            case 4:
                if (m_tfTail1.particleEmitter.emit) {
                    m_tfTail1.particleEmitter.emit = false;
                }
                if (m_tfTail2.particleEmitter.emit) {
                    m_tfTail2.particleEmitter.emit = false;
                }
                if (m_tfTail3.particleEmitter.emit) {
                    m_tfTail3.particleEmitter.emit = false;
                }
                if (m_tfTail5.particleEmitter.emit) {
                    m_tfTail5.particleEmitter.emit = false;
                }
                if (m_tfTail6.particleEmitter.emit) {
                    m_tfTail6.particleEmitter.emit = false;
                }
                if (m_tfTail7.particleEmitter.emit) {
                    m_tfTail7.particleEmitter.emit = false;
                }
                m_tfTail = m_tfTail4;
                break;
            case 5:
                if (m_tfTail1.particleEmitter.emit) {
                    m_tfTail1.particleEmitter.emit = false;
                }
                if (m_tfTail2.particleEmitter.emit) {
                    m_tfTail2.particleEmitter.emit = false;
                }
                if (m_tfTail3.particleEmitter.emit) {
                    m_tfTail3.particleEmitter.emit = false;
                }
                if (m_tfTail4.particleEmitter.emit) {
                    m_tfTail4.particleEmitter.emit = false;
                }
                if (m_tfTail6.particleEmitter.emit) {
                    m_tfTail6.particleEmitter.emit = false;
                }
                if (m_tfTail7.particleEmitter.emit) {
                    m_tfTail7.particleEmitter.emit = false;
                }
                m_tfTail = m_tfTail5;
                break;
            case 6:
                if (m_tfTail1.particleEmitter.emit) {
                    m_tfTail1.particleEmitter.emit = false;
                }
                if (m_tfTail2.particleEmitter.emit) {
                    m_tfTail2.particleEmitter.emit = false;
                }
                if (m_tfTail3.particleEmitter.emit) {
                    m_tfTail3.particleEmitter.emit = false;
                }
                if (m_tfTail4.particleEmitter.emit) {
                    m_tfTail4.particleEmitter.emit = false;
                }
                if (m_tfTail5.particleEmitter.emit) {
                    m_tfTail5.particleEmitter.emit = false;
                }
                if (m_tfTail7.particleEmitter.emit) {
                    m_tfTail7.particleEmitter.emit = false;
                }
                m_tfTail = m_tfTail6;
                break;
            case 7:
                if (m_tfTail1.particleEmitter.emit) {
                    m_tfTail1.particleEmitter.emit = false;
                }
                if (m_tfTail2.particleEmitter.emit) {
                    m_tfTail2.particleEmitter.emit = false;
                }
                if (m_tfTail3.particleEmitter.emit) {
                    m_tfTail3.particleEmitter.emit = false;
                }
                if (m_tfTail4.particleEmitter.emit) {
                    m_tfTail4.particleEmitter.emit = false;
                }
                if (m_tfTail5.particleEmitter.emit) {
                    m_tfTail5.particleEmitter.emit = false;
                }
                if (m_tfTail6.particleEmitter.emit) {
                    m_tfTail6.particleEmitter.emit = false;
                }
                m_tfTail = m_tfTail7;
                break;
            // Unmatched types, such as 0, 2 or 26, end up here and get the same result as type 1:
            // tails 2 to 7 are turned off and m_tfTail1 becomes active.
            default:
                if (m_tfTail2.particleEmitter.emit) {
                    m_tfTail2.particleEmitter.emit = false;
                }
                if (m_tfTail3.particleEmitter.emit) {
                    m_tfTail3.particleEmitter.emit = false;
                }
                if (m_tfTail4.particleEmitter.emit) {
                    m_tfTail4.particleEmitter.emit = false;
                }
                if (m_tfTail5.particleEmitter.emit) {
                    m_tfTail5.particleEmitter.emit = false;
                }
                if (m_tfTail6.particleEmitter.emit) {
                    m_tfTail6.particleEmitter.emit = false;
                }
                if (m_tfTail7.particleEmitter.emit) {
                    m_tfTail7.particleEmitter.emit = false;
                }
                // As in case 1, tail1's emitter is never read in this branch, so only tails 2 to 7
                // need an emitter for it to complete.
                m_tfTail = m_tfTail1;
                break;
        }

        // Only local z changes. The x and y values are passed back because localPosition returns a
        // Vector3 copy whose fields cannot be set in place. With s_nDir at 1, z becomes 0.001;
        // with s_nDir at -1, z becomes -0.001, shifting the tail a thousandth of a unit to
        // whichever side the sign picks.
        m_tfTail.localPosition = new Vector3(m_tfTail.localPosition.x, m_tfTail.localPosition.y, s_nDir * 0.001f);
    }
}
