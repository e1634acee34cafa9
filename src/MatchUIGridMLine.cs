/*
 * Arranges the child cards in up to maxLine rows that are centred on both axes. ReGrid picks the
 * fewest rows whose width, gridLen × count / rows, fits maxLen. It uses maxLine rows when maxLen
 * is not positive or when no row count fits. Rows are lineHeight apart, and cards fill them in
 * child order. Each row spreads its own cards across the same total width.
 */
using UnityEngine;

public class MatchUIGridMLine : BaseMatchUIGrid {
    public float maxLen = 0;
    public int maxLine = 2;
    public float lineHeight = 840f;
    public float gridLen = 560f;


    #region BaseMatchUIGrid

    public override void ReGrid( int flag = 0 )
    {
        int line = 0;
        float temp_len = 0;
        if ( maxLen > 0 )
        {
            // For example, 5 cards at 560 with maxLen 2000: one row needs 2800 and fails, while
            // two rows need 1400 and fit.
            for ( line = 1; line <= maxLine; line++ )
            {
                temp_len = gridLen * transform.childCount / line;
                if ( temp_len <= maxLen )
                {
                    break;
                }
            }
            // When nothing fits, the loop exits with line at maxLine + 1, so it is pulled back to
            // maxLine.
            if ( line > maxLine )
            {
                line = maxLine;
                temp_len = gridLen * transform.childCount / line;
            }
        }
        else
        {
            line = maxLine;
            temp_len = gridLen * transform.childCount / line;
        }

        // The first row is at the top. With 2 rows 840 apart, the rows sit at y 420 and -420.
        float temp_line_y = lineHeight * ( line - 1 ) / 2f;

        int remain = transform.childCount % line;
        int div = transform.childCount / line;
        int i = 0;
        int line_index = 0;
        // mid_line is line / 2 + 1, for example 2 for 2 or 3 rows. The extra-card test below
        // measures each row index's distance from it.
        int mid_line = ( line >> 1 ) + 1;
        int i_line = 0;
        // When cards do not divide evenly, rows farther than remain from mid_line get one extra
        // card. Example: 5 cards in 2 rows split as 3 then 2.
        int line_child_num = div + ( remain > 0 && Mathf.Abs( mid_line - line_index ) > remain ? 1 : 0 );
        // Every row spans the same temp_len, so a row with fewer cards spaces them wider. Over
        // 1400, a row of 3 starts at -466.7 with spacing 466.7, and a row of 2 starts at -350 with
        // spacing 700.
        float temp_child_len = temp_len / line_child_num;
        float child_pos_x = temp_child_len / 2f - temp_len / 2f;

        for ( i = 0; i < transform.childCount; i++ )
        {

            MatchUICard t_card = transform.GetChild( i ).GetComponent<MatchUICard>();
            if ( t_card != null )
            {
                int iii = i;
                // Here the default layer index equals the child index, and bit 0 of flag reverses
                // it.
                if ( ( flag & 1 ) != 0 )
                {
                    iii = ( transform.childCount - i - 1 );
                }

                t_card.SetCardPosInLayer( iii );
                t_card.SetCardPosion( new Vector3( child_pos_x, temp_line_y, 0 ) );

            }

            // Children without a MatchUICard still advance the count and so take a place in the
            // row.
            i_line++;
            if ( i_line >= line_child_num )
            {
                i_line = 0;
                line_index++;
                line_child_num = div + ( remain > 0 && Mathf.Abs( mid_line - line_index ) > remain ? 1 : 0 );
                temp_child_len = temp_len / line_child_num;
                child_pos_x = temp_child_len / 2f - temp_len / 2f;

                temp_line_y -= lineHeight;
            }
            else
            {
                child_pos_x += temp_child_len;
            }
        }
    }

    #endregion
}
