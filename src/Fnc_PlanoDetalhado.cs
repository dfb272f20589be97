using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Redraws a mesh on a target object from caller-supplied vertex lists; lists passed as null leave
/// that part of the mesh as it was, unless limpar cleared it first.
/// </summary>
public class Fnc_PlanoDetalhado : MonoBehaviour
{
	// ===============================Public variables===============================
	public bool limpar = true;
	public GameObject objetoAlvo; //Objeto que vai ser atualizado

	// ===============================Private variables===============================
	private Mesh meshAlvo; // Desenho usado por MeshFilter
	private MeshFilter filtroAlvo; // Componente que guarda a malha de um objeto

	// Use this for initialization
	void Start()
	{
		//Se esta atualizando o dono do componente, verifica se existe MeshFilter que pode ser usado no objeto
		if (objetoAlvo == null)
		{
			// With no target set, the component updates the mesh of its own object.
			objetoAlvo = gameObject;
		}

		//Se nao existe objeto alvo, destroi o componente e sai da funcao
		if (objetoAlvo == null)
		{
			Destroy(this);
			return;
		}

		// Reuses an existing MeshFilter, so a mesh already assigned there is replaced by the new
		// one below.
		filtroAlvo = objetoAlvo.GetComponent<MeshFilter>();

		//Se nao existe componente, tenta criar um
		if (filtroAlvo == null)
		{
			filtroAlvo = objetoAlvo.AddComponent<MeshFilter>();
		}

		//Cria o desenho na mesa a ser utilizado
		filtroAlvo.mesh = meshAlvo = new Mesh();
	}

	//Recebe as informacoes sobre a matriz a ser atualizada
	public void AtualizarMatriz(List<Vector3> pontos, List<Vector3> normais, List<Vector2> mapeamento, List<int> triangulos)
	{
		//Se deseja, o desenho na mesa antigo sera destruido antes de atualizar
		if (limpar && pontos != null)
		{
			// Clearing with limpar on happens only when new points arrive, and it also drops the
			// parts passed as null, so a points-only update leaves only the points set.
			meshAlvo.Clear();
		}

		//Se recebeu pontos, troca os pontos no desenho
		if (pontos != null)
		{
			meshAlvo.vertices = pontos.ToArray();
		}

		//Se recebeu normais, troca as normais no desenho
		if (normais != null)
		{
			meshAlvo.normals = normais.ToArray();
		}

		//Se recebeu mapeamento, troca o mapeamento UV no desenho
		if (mapeamento != null)
		{
			meshAlvo.uv = mapeamento.ToArray();
		}

		//Se recebeu os triangulos, troca os triangulos no desenho
		if (triangulos != null)
		{
			// Triangles go last so their indices are checked against the vertex array assigned
			// above.
			meshAlvo.triangles = triangulos.ToArray();
		}
	}//Fim de AtualizarMatriz

	 //Reages de atualizacoes que consistem de somente mudar os pontos
	public void AtualizarPontos(List<Vector3> pontos)
	{
		// With limpar on, this clears normals, UV and triangles, keeping only the new points.
		AtualizarMatriz(pontos, null, null, null);
	}

	//Reages de atualizacoes que consistem de somente mudar as normais
	public void AtualizarNormais(List<Vector3> normais)
	{
		AtualizarMatriz(null, normais, null, null);
	}

	//Reages de atualizacoes que consistem de somente mudar o mapeamento UV
	public void AtualizarMapeamento(List<Vector2> mapeamento)
	{
		AtualizarMatriz(null, null, mapeamento, null);
	}

	//Reages de atualizacoes que consistem de somente mudar os triangulos
	public void AtualizarTriangulos(List<int> triangulos)
	{
		AtualizarMatriz(null, null, null, triangulos);
	}
}//Fim de Fnc_PlanoDetalhado
