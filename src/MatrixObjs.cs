/*
 * Keeps scene GameObjects in an nx by ny grid indexed [x, y] and moves them both in the grid and
 * in world space. Every constructor ends in Init, which fills the grid from the object array in
 * index order, with x varying fastest. GetFreeDir finds an empty neighbouring cell and turns it
 * into a world-space offset. Remix uses that offset to shuffle the board like a sliding puzzle,
 * repeatedly sliding a movable neighbour of the empty cell into it. SetObject changes only the
 * grid, while SwitchObjects and Remix also move transforms.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Класс для хранений матриц игровых объектов
/// </summary>
public class MatrixObjs {
    GameObject[, ] matrix;

    int nx;         //Размер матрицы
    int ny;

    public MatrixObjs(GameObject[] objs)
    {
        // Counts distinct exact x and y world positions to infer the grid size; the objects are
        // then placed by array order, not by those positions.
        ArrayList x_cells = new ArrayList();
        ArrayList y_cells = new ArrayList();
        foreach(GameObject obj in objs)
        {
            float x = obj.transform.position.x;
            float y = obj.transform.position.y;
            int last_index = -1;

            if(x_cells.Count > 0)
            {
                for(int i = 0; i < x_cells.Count; i ++)
                {
                    if((float) x_cells[i] == x)
                    {
                        last_index = i;
                        break;
                    }
                }
            }

            if (last_index < 0)
            {
                x_cells.Add(x);
            }
            last_index = -1;

            if(y_cells.Count > 0)
            {
                for(int i = 0; i < y_cells.Count; i ++)
                {
                    if((float) y_cells[i] == y)
                    {
                        last_index = i;
                        break;
                    }
                }
            }

            if (last_index < 0)
            {
                y_cells.Add(y);
            }
        }

        Init (x_cells.Count, y_cells.Count, objs);
    }

    public MatrixObjs(int nx, int ny, MonoBehaviour[] items)
    {
        GameObject[] objs = new GameObject[items.Length];
        for(int i = 0; i < objs.Length; i++)
        {
            objs[i] = items[i].gameObject;
        }
        Init(nx, ny, objs);
    }

    public MatrixObjs(int nx, int ny, GameObject[] objs)
    {
        Init(nx, ny, objs);
    }

    public void Init(int nx, int ny, GameObject[] objs)
    {
        this.nx = nx;
        this.ny = ny;
        matrix = new GameObject[nx, ny];

        for(int i = 0; i < objs.Length; i++)
        {
            // Integer division gives the row: with nx=3, object 7 goes to j=2, i_local=1. Objects
            // past nx*ny are not stored.
            int j = Mathf.FloorToInt((float) (i / nx) );
            int i_local = i - j * nx; 
            if(i_local < nx && j < ny)
            {
                matrix[i_local, j] = objs[i];     
            }
        }
        Debug.Log("matrix size = " + nx + " : " + ny);
    }

    /// <summary>
    /// Вернуть объект по координатам
    /// </summary>
    public GameObject GetObject(int x, int y){
        if (x >= 0 && y >= 0 && x < nx && y < ny)
        {
            return matrix[x, y];
        }
        return null;
    }

    /// <summary>
    /// Установить объект с координатами. Необходимо дополнительно вручную сменить координаты в сцене
    /// </summary>
    public void SetObject(int x, int y, GameObject obj){
        if (x >= 0 && y >= 0 && x < nx && y < ny)
        {
            matrix[x, y] = obj;
        }
    }

    /// <summary>
    /// Поменять объекты местами
    /// </summary>
    public void SwitchObjects(int x1, int y1, int x2, int y2)
    {
        GameObject obj1 = GetObject(x1, y1); 
        GameObject obj2 = GetObject(x2, y2);

        // Swaps only when both cells hold objects, and exchanges the grid slots and the world
        // positions together.
        if(obj1 != null && obj2 != null)
        {
            SetObject(x1, y1, obj2);
            SetObject(x2, y2, obj1);

            Vector3 v = obj1.transform.position;
            obj1.transform.position = obj2.transform.position;
            obj2.transform.position = v;
        }
    }

    /// <summary>
    /// Вернуться координаты объекта
    /// </summary>
    public Vector2 GetPos(GameObject obj){
        int x = -1;
        int y = -1;

        // Returns (-1, -1) when obj is absent. The break leaves only the inner loop, so if obj
        // appears more than once the match with the largest x wins.
        for (int i = 0; i < nx; i++)
        {
            for (int j = 0; j < ny; j++)
            {
                if (GetObject(i, j) == obj)
                {
                    x = i;
                    y = j;
                    break;
                }
            }
        }

        return new Vector2(x, y);
    }

    /// <summary>
    /// Вернуть направление к свободной про соседству
    /// </summary>
    /// <returns>The free dir.</returns>
    public Vector2 GetFreeDir(GameObject obj){
        Vector2 pos = GetPos(obj);
        return GetFreeDir((int)pos.x, (int)pos.y);
    }

    /// <summary>
    /// Вернуть направление к свободной про соседству
    /// </summary>
    /// <returns>The free dir.</returns>
    public Vector2 GetFreeDir(int x, int y){
        
        Vector2 dir = Vector2.zero;

        if (x >= 0 && y >= 0 && x < nx && y < ny) {

            // Each later check overwrites the earlier one, so with several empty neighbours y-1
            // wins, then y+1, then x-1, then x+1. Grid y and the returned y have opposite signs:
            // an empty cell at y+1 gives (0, -1).
            if (x < nx - 1 && GetObject(x + 1, y) == null) {
                dir = new Vector2 (1, 0);
            }

            if (x > 0 && GetObject (x - 1, y) == null) {
                dir = new Vector2 (-1, 0);
            }

            if (y < ny - 1 && GetObject (x, y + 1) == null) {
           	     dir = new Vector2 (0, -1);
            }

            if (y > 0 && GetObject (x, y - 1) == null) {
                dir = new Vector2 (0, 1);
            }
        }

        if(dir != Vector2.zero){

            Vector2 src = (Vector2)GetObject (x, y).transform.position;
            Vector2 dest = src;

            // Target cell in grid coordinates; the y sign is flipped back here.
            int x1 = x + (int) dir.x;
            int y1 = y - (int) dir.y;

            // For a vertical move, an object beside the target cell supplies the target row's
            // world y, and dest takes src's x so only the row spacing counts; the horizontal case
            // mirrors this with columns.
            if(x == x1){
                GameObject obj = GetObject(x + 1, y1);
                if(obj == null) obj = GetObject(x - 1, y1);

                if(obj != null){
                    dest = (Vector2) obj.transform.position;
                    dest.x = src.x;
                }
            }else if(y == y1)
            {
                GameObject obj = GetObject(x1, y + 1);
                if(obj == null) obj = GetObject(x1, y - 1);
                
                if(obj != null){
                    dest = (Vector2) obj.transform.position;
                    dest.y = src.y;
                }
            }
            
            // Scales the unit direction to a world distance, e.g. tiles 1.5 units apart turn (1,
            // 0) into (1.5, 0); with no reference object dest equals src and the result is zero.
            dir *= (dest - src).magnitude;
            
        }
        
        return dir;
    }

    private bool IsMovable(int x, int y)
    {
        if (GetObject(x, y) != null && GetFreeDir(x, y) != Vector2.zero)
        {
            return true;
        }

        return false;
    }

    //выбрать рандомную позицию, в направлении которой есть объект. Также возможно движение
	private Vector2 GetRandomPos(int x, int y){

        // Range with int arguments excludes the upper bound, so this picks 0 to 3 quarter turns.
        float phi = UnityEngine.Random.Range(0, 4) * Mathf.PI / 2;  //Случайное направление
		//проходим по 4 позициям, начиная со случайной
		for(int i = 0; i < 4; i++){
			// Cos and sin of a quarter-turn angle round to the four neighbour offsets, e.g. phi =
			// PI/2 gives (x, y+1).
			int x1 = Mathf.RoundToInt(x + Mathf.Cos(phi));
			int y1 = Mathf.RoundToInt(y + Mathf.Sin(phi));
			if(IsMovable(x1, y1)){
				return new UnityEngine.Vector2(x1, y1);
			}
            phi += Mathf.PI / 2;
		}

		// With no movable neighbour the input position comes back; Remix then moves nothing,
		// because that cell is the empty one.
		return new UnityEngine.Vector2(x, y);
	}

    /// <summary>
    /// Перемешать поле случайным способом, с учетом возможных комбинаций
    /// </summary>
    public void Remix()
    {
        // Finds the empty cell to start from, keeping the last one in scan order; if no cell is
        // empty it stays (0, 0) and nothing can move.
        int x = 0;
		int y = 0;
		for(int i = 0; i < nx; i++) {
			for(int j = 0; j < ny; j++) {
				if(GetObject(i, j) == null) {
					x = i;
					y = j;
				}
			}
		}

		// The move count is 2 to 2.5 times the cell count, e.g. 32 to 40 for a 4x4 grid.
		int cnt = Mathf.FloorToInt (UnityEngine.Random.Range (nx * ny * 2.0f, nx * ny * 2.5f));
		Debug.Log ("mix count=" + cnt);
		for(int i = 0; i < cnt; i++){

			UnityEngine.Vector2 v = GetRandomPos(x, y);
			
            int x1 = (int) v.x;
			int y1 = (int) v.y;
			GameObject g = GetObject(x1, y1);
			Vector2 pos = GetFreeDir(x1, y1);

			// Slides the neighbour by its free offset in world space, stores it in the empty cell,
			// and the vacated cell becomes the new empty one.
			if(g != null && pos != Vector2.zero) {
				g.transform.position += (Vector3) pos;
				SetObject(x1, y1, null);
				SetObject(x, y, g);
				x = x1;
				y = y1;
			}
		}
    }

    public new String ToString()
    {
        string result = "matrix[\n";
        for(int j = 0; j < ny; j++)
        {
            for(int i = 0; i < nx; i++)
            {
                string str = "null";
                GameObject obj = GetObject(i, j);
                if(obj != null)
                {
                    str = obj.name;
                }

                result += str;
                if(i < nx - 1)
                {
                    result += ", ";
                }
            }
            result += "\n";
            if(j == ny - 1)
            {
                result += "]";
            }
        }

        return result;
    }
}
