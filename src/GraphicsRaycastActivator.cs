/*
 * Makes exactly one registered GraphicRaycaster, and so one UI panel, accept pointer input at a
 * time. The world map case is the exception, because the bottom tiles stay enabled alongside it.
 * Start gathers all serialized raycasters into a set. enableGraphicsRaycaster maps an enum value
 * to its raycaster and calls switchGrpx, which enables that one and disables every other in the
 * set. The set is filled in Start, so switching only works after Start has run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GraphicsRaycastActivator : MonoBehaviour
{

    public GraphicRaycaster worldmap;
    public GraphicRaycaster levelinfowindow;
    public GraphicRaycaster options;
    public GraphicRaycaster info;
    public GraphicRaycaster shoppixelcoins;
    public GraphicRaycaster social;
    public GraphicRaycaster statistics;
    public GraphicRaycaster warehouse;
    public GraphicRaycaster arenainfowindow;
    public GraphicRaycaster tutorial;
    public GraphicRaycaster bottomtiles;
    public GraphicRaycaster hardmode;
    public GraphicRaycaster initialoffer;
    public GraphicRaycaster chestwindow;
    public GraphicRaycaster windowitemcompare;
    public GraphicRaycaster infoOverlayItems;
    public GraphicRaycaster infoOverlayCharacter;

    /// <summary>
    /// Holds every managed raycaster once. Two fields pointing at the same raycaster collapse into
    /// one entry, so that raycaster is turned on or off as a single unit.
    /// </summary>
    private HashSet<GraphicRaycaster> graphicRaycasters;

    /// <summary>
    /// Adding a raycaster here is what puts it under switching control. A new field that is not
    /// added stays untouched by every switch.
    /// </summary>
    private void Start()
    {
        graphicRaycasters = new HashSet<GraphicRaycaster>();
        graphicRaycasters.Add(this.worldmap);
        graphicRaycasters.Add(this.levelinfowindow);
        graphicRaycasters.Add(this.options);
        graphicRaycasters.Add(this.info);
        graphicRaycasters.Add(this.shoppixelcoins);
        graphicRaycasters.Add(this.social);
        graphicRaycasters.Add(this.statistics);
        graphicRaycasters.Add(this.warehouse);
        graphicRaycasters.Add(this.arenainfowindow);
        graphicRaycasters.Add(this.tutorial);
        graphicRaycasters.Add(this.bottomtiles);
        graphicRaycasters.Add(this.hardmode);
        graphicRaycasters.Add(this.initialoffer);
        graphicRaycasters.Add(this.chestwindow);
        graphicRaycasters.Add(windowitemcompare);
        graphicRaycasters.Add(infoOverlayCharacter);
        graphicRaycasters.Add(infoOverlayItems);
    }

    /// <summary>
    /// The switch has no default branch, so an enum member without a case changes nothing.
    /// </summary>
    public void enableGraphicsRaycaster(GRAPHICSCASTERS casts)
    {
        switch (casts)
        {
            case GRAPHICSCASTERS.WORLDMAP:
                this.switchGrpx(this.worldmap);
                // Bottom tiles are re-enabled after the switch has turned them off, so the world
                // map and the bottom tiles both take input. Reversing these two lines would leave
                // the bottom tiles disabled.
                this.bottomtiles.enabled = true;
                break;
            case GRAPHICSCASTERS.LEVELINFOWINDOW:
                this.switchGrpx(this.levelinfowindow);
                break;
            case GRAPHICSCASTERS.OPTIONS:
                this.switchGrpx(this.options);
                break;
            case GRAPHICSCASTERS.SHOPPIXELCOINS:
                this.switchGrpx(this.shoppixelcoins);
                break;
            case GRAPHICSCASTERS.SOCIAL:
                this.switchGrpx(this.social);
                break;
            case GRAPHICSCASTERS.STATISTICS:
                this.switchGrpx(this.statistics);
                break;
            case GRAPHICSCASTERS.WAREHOUSE:
                this.switchGrpx(this.warehouse);
                break;
            case GRAPHICSCASTERS.ARENAINFOWINDOW:
                this.switchGrpx(this.arenainfowindow);
                break;
            case GRAPHICSCASTERS.TUTORIAL:
                this.switchGrpx(this.tutorial);
                break;
            case GRAPHICSCASTERS.BOTTOMTILES:
                this.switchGrpx(this.bottomtiles);
                break;
            case GRAPHICSCASTERS.INFO:
                this.switchGrpx(this.info);
                break;
            case GRAPHICSCASTERS.HARDMODE:
                this.switchGrpx(this.hardmode);
                break;
            case GRAPHICSCASTERS.INITIALOFFER:
                this.switchGrpx(this.initialoffer);
                break;
            case GRAPHICSCASTERS.CHESTWINDOW:
                this.switchGrpx(this.chestwindow);
                break;
            case GRAPHICSCASTERS.WINDOWITEMCOMPARE:
                this.switchGrpx(this.windowitemcompare);
                break;
            case GRAPHICSCASTERS.INFOOVERLAYITEMS:
                this.switchGrpx(this.infoOverlayItems);
                break;
            case GRAPHICSCASTERS.INFOOVERLAYCHARACTER:
                this.switchGrpx(this.infoOverlayCharacter);
                break;
        }
    }

    /// <summary>
    /// The comparison is by reference. If r is not in the set, every managed raycaster ends up
    /// disabled.
    /// </summary>
    private void switchGrpx(GraphicRaycaster r)
    {
        foreach(var g in graphicRaycasters)
        {
            g.enabled = g == r;
        }
    }

    /// <summary>
    /// Each member has a matching case in enableGraphicsRaycaster. Its declaration order differs
    /// from the field order, so a member's integer value does not match its field's position.
    /// </summary>
    public enum GRAPHICSCASTERS
    {
        WORLDMAP, BOTTOMTILES, LEVELINFOWINDOW, OPTIONS, INFO, SHOPPIXELCOINS, SOCIAL, STATISTICS, WAREHOUSE, ARENAINFOWINDOW, TUTORIAL,
        HARDMODE, INITIALOFFER, CHESTWINDOW, WINDOWITEMCOMPARE, INFOOVERLAYITEMS, INFOOVERLAYCHARACTER
    }
}
