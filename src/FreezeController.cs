/*
 * During a time freeze, shows this object's overlay Image and makes each sprite child of graphics
 * half transparent, then puts both back on unfreeze. The event hooks only play a sound and set
 * flags. Update performs Store or Restore on the next frame. Original colors are held per renderer
 * between the two.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FreezeController : BaseGameController {

    public GameObject graphics;
    private Image image;

    /// <summary>
    /// The keys are renderers and the values their colors before freezing. The map is cleared on
    /// each store and restore.
    /// </summary>
    private Dictionary<SpriteRenderer, Color> colors = new Dictionary<SpriteRenderer, Color> ();

    private bool doStore, doRestore;

    void Start () {
        this.doStore = false;
        this.doRestore = false;

        this.image = GetComponent<Image> ();
        image.color = new Color (image.color.r, image.color.g, image.color.b, 0f);
    }

    void Update () {
        if (doStore) {
            Store ();
            this.doStore = false;
        }

        // If both flags are set before one Update, Store runs first, so the frame ends in the
        // unfrozen state.
        if (doRestore) {
            Restore ();
            this.doRestore = false;
        }
    }

    protected override void OnTimeFreeze () {
        PlayFreezeSound ();
        this.doStore = true;
    }

    protected override void OnTimeUnFreeze () {
        this.doRestore = true;
    }

    void Store () {
        // Clearing first keeps Add from throwing on renderers recorded by an earlier Store.
        colors.Clear ();

        image.color = new Color (image.color.r, image.color.g, image.color.b, 1f);

        // Only direct children are visited, not deeper descendants.
        foreach (Transform child in graphics.transform) {
            var childSpriteRenderer = child.GetComponent<SpriteRenderer>();
            if (childSpriteRenderer != null) {
                colors.Add (childSpriteRenderer, childSpriteRenderer.color);
                childSpriteRenderer.color = new Color (childSpriteRenderer.color.r, childSpriteRenderer.color.g, childSpriteRenderer.color.b, 0.5f);
            }
        }

        
    }

    void Restore () {
        foreach (Transform child in graphics.transform) {
            var childSpriteRenderer = child.GetComponent<SpriteRenderer>();
            Color destColor;
            // Children that gained a renderer after Store have no entry and are left as they are.
            if (childSpriteRenderer != null && colors.TryGetValue (childSpriteRenderer, out destColor)) {
                childSpriteRenderer.color = destColor;
            }
        }

        image.color = new Color (image.color.r, image.color.g, image.color.b, 0f);

        colors.Clear ();
    }

    private void PlayFreezeSound () {
        // This needs an AudioSource on the same object.
        this.GetComponent<AudioSource>().Play ();
    }

}
