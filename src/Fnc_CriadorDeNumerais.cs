/*
 * Builds a number as a row of cloned character models under a new root object named after the
 * string. Digits, '-' and '.' each have their own model, and the caller owns the returned root.
 */
using UnityEngine;

public class Fnc_CriadorDeNumerais : MonoBehaviour
{
    public Transform modelo0;
    public Transform modelo1;
    public Transform modelo2;
    public Transform modelo3;
    public Transform modelo4;
    public Transform modelo5;
    public Transform modelo6;
    public Transform modelo7;
    public Transform modelo8;
    public Transform modelo9;
    public Transform modeloMenos;
    public Transform modeloVirgula;

    public Transform GerarNumerais(string numero)
    {
        char[] numChar = numero.ToCharArray();

        Transform t = new GameObject(numero).transform;
        float caracterelativo = 0;
        float offset = 0.03f;

        // Characters are placed right to left, the last at x 0 and each earlier one 0.03 further
        // left, so the number ends at the root's origin: "-1.5" puts '5' at 0, '.' at -0.03, '1'
        // at -0.06 and '-' at -0.09.
        for (int i = numChar.Length; i > 0; i--)
        {
            Transform nextCaracter = CriarCaracter(numChar[i - 1]);
            // Characters with no case or no assigned model are skipped without taking up a
            // position.
            if (nextCaracter == null) { continue; }

            nextCaracter.parent = t;
            nextCaracter.localPosition = new Vector3(caracterelativo, 0);

            caracterelativo -= offset;
        }

        return t;
    }

    /// <summary>
    /// Returns a fresh clone of the matching model, or null; '.' uses modeloVirgula.
    /// </summary>
    Transform CriarCaracter(char caracter)
    {
        Transform returnValue = null;

        switch (caracter)
        {
            case '0':
                if(modelo0 != null) { returnValue = Instantiate(modelo0); }
                break;

            case '1':
                if (modelo1 != null) { returnValue = Instantiate(modelo1); }
                break;

            case '2':
                if (modelo2 != null) { returnValue = Instantiate(modelo2); }
                break;

            case '3':
                if (modelo3 != null) { returnValue = Instantiate(modelo3); }
                break;

            case '4':
                if (modelo4 != null) { returnValue = Instantiate(modelo4); }
                break;

            case '5':
                if (modelo5 != null) { returnValue = Instantiate(modelo5); }
                break;

            case '6':
                if (modelo6 != null) { returnValue = Instantiate(modelo6); }
                break;

            case '7':
                if (modelo7 != null) { returnValue = Instantiate(modelo7); }
                break;

            case '8':
                if (modelo8 != null) { returnValue = Instantiate(modelo8); }
                break;

            case '9':
                if (modelo9 != null) { returnValue = Instantiate(modelo9); }
                break;

            case '-':
                if (modeloMenos != null) { returnValue = Instantiate(modeloMenos); }
                break;

            case '.':
                if (modeloVirgula != null) { returnValue = Instantiate(modeloVirgula); }
                break;

        }

        return returnValue;
    }
}
