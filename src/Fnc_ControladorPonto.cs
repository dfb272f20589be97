/*
 * Controller bound to one coordinate of a point, chosen by eixoAlvo.
 */
using UnityEngine;

public class Fnc_ControladorPonto : Fnc_Controlador
{
    public enum eixo { X, Y, Z };

    public Fnc_Ponto pontoAlvo;
    public eixo eixoAlvo;

    public override void EnviarValor(float valor)
    {
        // The point's current coordinates are read first, so only the chosen axis changes and the
        // other two are written back as they were.
        Vector3 coordenadas = pontoAlvo.Coordenadas();

        valor = Truncar(valor);

        if (eixoAlvo == eixo.X) { coordenadas.x = valor; }
        if (eixoAlvo == eixo.Y) { coordenadas.y = valor; }
        if (eixoAlvo == eixo.Z) { coordenadas.z = valor; }

        pontoAlvo.ColocarCoordenadas(coordenadas);
    }

    public override float PegarValor()
    {
        float val = 0;

        if (eixoAlvo == eixo.X) { val = pontoAlvo.Coordenadas().x; }
        if (eixoAlvo == eixo.Y) { val = pontoAlvo.Coordenadas().y; }
        if (eixoAlvo == eixo.Z) { val = pontoAlvo.Coordenadas().z; }

        return val;
    }
}
