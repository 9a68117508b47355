/*
 * A grid cell with integer coordinates, a Vector2 copy of them and a prev link.
 */
using UnityEngine;


public class Tile
{

    public int x;
    public int y;

    public Tile prev;

    public Vector2 vec2Pos;

	public Tile(int Px, int Py)
    {
        x = Px;
        y = Py;
        vec2Pos = new Vector2(x, y);
    }
}
