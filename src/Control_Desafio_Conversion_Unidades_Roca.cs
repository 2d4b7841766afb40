using System;
using UnityEngine;

[Serializable]
public class Control_Desafio_Conversion_Unidades_Roca : MonoBehaviour
{
    public Transform Roca;

    public bool tengoMiPersonaje;

    public bool rocaUsada;

    public float AlturaMover;

    public float TiempoMover = 0.5f;

    private float auxTiempoStay;

    private float auxTiempoUpdate;

    private bool pasoFisica;

    public virtual void Start()
    {
    }

    /// <summary>
    /// Any contact with the player marks the stone as used. The controller relies on this to keep
    /// landed stones out of later targets.
    /// </summary>
    public virtual void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Player")
        {
            tengoMiPersonaje = true;
            rocaUsada = true;
            auxTiempoUpdate = 0;
        }
    }

    public virtual void OnCollisionExit(Collision col)
    {
        if (col.gameObject.tag == "Player")
        {
            tengoMiPersonaje = false;
            auxTiempoUpdate = 0;
        }
    }

    public virtual void OnCollisionStay(Collision col)
    {
        if (col.gameObject.tag == "Player")
        {
            auxTiempoStay += Time.deltaTime;
        }
    }

    /// <summary>
    /// The stone eases toward AlturaMover, covering the fraction deltaTime / TiempoMover of the
    /// remaining gap each frame. With TiempoMover = 0.5 at 60 fps that is about 3 percent per
    /// frame.
    /// </summary>
    public virtual void Update()
    {
        float y = Mathf.Lerp(Roca.position.y, AlturaMover, Time.deltaTime / TiempoMover);
        Vector3 position = Roca.position;
        position.y = y;
        Roca.position = position;
        Roca.rotation = Quaternion.identity;
        if (collider.attachedRigidbody)
        {
            Debug.Log(collider.attachedRigidbody.gameObject.tag);
        }
    }

    public virtual void FixedUpdate()
    {
        pasoFisica = true;
    }

    /// <summary>
    /// If the stay timer did not advance since the last frame that ran a physics step, the player
    /// is no longer touching the stone. This clears tengoMiPersonaje even when no exit event
    /// arrives; a frame without a physics step has no stay call and clears nothing.
    /// </summary>
    public virtual void LateUpdate()
    {
        if (auxTiempoStay == auxTiempoUpdate && pasoFisica)
        {
            tengoMiPersonaje = false;
        }
        auxTiempoUpdate = auxTiempoStay;
        pasoFisica = false;
    }
}
