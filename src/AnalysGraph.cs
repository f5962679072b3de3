/*
 * Draws a cost curve for a card list: a fixed pool of 40 segment images is parented under eight
 * cost columns, tinted by card kind, and the follower, spell and amulet totals are written to
 * three labels. Start must run before Draw, because it builds the segment and column pools that
 * Draw indexes. Awake publishes the single instance for other scripts.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AnalysGraph : MonoBehaviour
{
    public static AnalysGraph instance;
    [SerializeField]
    Image segmentResource;
    Transform segmentResourceParent;
    [SerializeField]
    Transform lineResource;
    [SerializeField]
    TextMeshProUGUI followerCountText;
    [SerializeField]
    TextMeshProUGUI spellCountText;
    [SerializeField]
    TextMeshProUGUI amuletCountText;
    Texture _texture;

    List<Image> segments = new List<Image>();

    List<Transform> lines = new List<Transform>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Texture2D texture2D = new Texture2D(1, 1);
        texture2D.SetPixel(0, 0, Color.white);
        texture2D.Apply();
        _texture = texture2D;

        PrepareResource();
    }
    private void PrepareResource()
    {
        // Draw sends unused segments back under this parent.
        segmentResourceParent = segmentResource.transform.parent;


        segments.Add(segmentResource);
        // The pool size caps the graph, so Draw places and counts at most the first 40 cards of
        // any list.
        const int SEGMENTS_COUNT = 40;
        for (int i = 1; i < SEGMENTS_COUNT; i++)
        {
            segments.Add(Instantiate(segments[0], segmentResourceParent));
        }


        lines.Add(lineResource);
        const int LINE_COUNT = 8;
        for (int i = 1; i < LINE_COUNT; i++)
        {
            lines.Add(Instantiate(lines[0], lineResource.parent));
        }

    }
    /// <summary>
    /// Reuses the pool on every call. Segment i follows card i, and segments with no card go back
    /// to the pool parent, so a shorter list shrinks the graph.
    /// </summary>
    public void Draw(List<Card> cardList)
    {
        int followerCount = 0, spellCount = 0, amuletCount = 0;

        for (int i = 0; i < segments.Count; i++)
        {
            if (i >= cardList.Count)
            {
                segments[i].transform.SetParent(segmentResourceParent);
                continue;
            }
            Card card = cardList[i];
            segments[i].gameObject.name = card.Data.Name;

            // The column is the cost minus 1, clamped at both ends: cost 0 or 1 goes to lines[0],
            // cost 5 to lines[4], and cost 8 or 10 to lines[7].
            if (card.Data.Cost <= 1)
            {
                segments[i].transform.SetParent(lines[0]);
            }
            else if (card.Data.Cost >= 8)
            {
                segments[i].transform.SetParent(lines[7]);
            }
            else
            {
                segments[i].transform.SetParent(lines[card.Data.Cost - 1]);
            }
            // Puts the segment first among its column's children, so later cards come before
            // earlier ones in that column's order.
            segments[i].transform.SetAsFirstSibling();
            segments[i].color = MasterData.kindToColorDic[card.Data.Kind];

            switch (card.Data.Kind)
            {
                case MasterData.Kind.Follower:
                    followerCount++;
                    break;
                case MasterData.Kind.Spel:
                    spellCount++;
                    break;
                case MasterData.Kind.Amulet:
                    amuletCount++;
                    break;
                default:
                    break;
            }
        }

        followerCountText.text = followerCount.ToString();
        spellCountText.text = spellCount.ToString();
        amuletCountText.text = amuletCount.ToString();
    }
}
