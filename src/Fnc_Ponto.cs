using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A draggable point whose stored coordinates may be relative to another point, and which
/// repositions its object and its dependents when they change.
/// </summary>
public class Fnc_Ponto : Fnc_EnviarMensagens
{
	// ===============================Public variables===============================
	public bool atualizarArraste = true; //Atualiza as coordenadas atraves da posicao quando o objeto e arrastado
	public bool autoAtualizar = true; //Atualiza a posicao a cada frame, se preciso
	public List<Fnc_Ponto> atualizarDependentes = new List<Fnc_Ponto>(); //Coleciona os pontos dependentes dessa coordenada
	public Vector3 coordenadasIniciais; //Coordenadas que o objeto possui no inicio do jogo
	/// <summary>
	/// Any negative value disables rounding; see Fnc_Utilidades.Truncar for how the fractional part
	/// is used.
	/// </summary>
	public float truncarCasasDecimais = -1; //Opcao para truncar as casas decimais da coordenada, deixar -1 para desabilitar.

	// ===============================Private variables===============================
	private Vector3 _coordenadas; //Coordenadas x,y do ponto
	private string ultimoCodigo; //Usado para comparar alteracoes na posicao do ponto
	/// <summary>
	/// Every path that reads the drag position uses plano and objetoAlvo without a null check, so
	/// both must be set when dragging is on.
	/// </summary>
	public Fnc_Plano plano; //Armazena o Componente Fnc_Plano alvo
	public Transform objetoAlvo; //Objeto a ser posicionado
	public Fnc_Ponto relativoA; //Faz as coordenadas serem relativas ao ponto escolhido

	// Use this for initialization
	void Start()
	{
		//Salva as coordenadas que o ponto tem no inicio do jogo
		_coordenadas = coordenadasIniciais;
		// Places the object once at start even if Update never runs because autoAtualizar is off.
		AtualizarPosicao();
	}

	// Update is called once per frame
	void Update()
	{
		//Se o ponto precisa atualizar a posicao, executa
		if (autoAtualizar == false)
		{
			return;
		}

		//Cria um identificador unico usando os valores das coordendas
		string codigo = Codigo();

		//Se o identificador for diferente do armazenado na variavel, as coordenadas foram modificadas
		if (ultimoCodigo != codigo)
		{
			//Atualiza a posicao do objeto com as novas coordenadas e o novo identificador
			AtualizarPosicao();
			// The code is stored only after repositioning, so the first Update after Start
			// repositions again, since ultimoCodigo starts null.
			ultimoCodigo = codigo;
		}
	}

	// ===============================Public functions===============================

	//Muda a posicao do objeto de acordo com as coordenadas atuais
	public void AtualizarPosicao()
	{
		//Se existe um plano, posiciona o objeto no plano de acordo com as coordenadas absolutas
		if (plano != null)
		{
			plano.AtualizarPosicao(objetoAlvo, CoordenadasAbsolutas(), false);
		}

		//Atualiza os pontos dependentes
		foreach (Fnc_Ponto dependente in atualizarDependentes)
		{
			// Dependents are repositioned recursively; a cycle in these lists would recurse
			// without end.
			dependente.AtualizarPosicao();
		}

		EnviarMensagens();
	}//Fim de AtualizarPosicao

	//Atualiza as coordenadas de acordo com a posicao passada do objeto
	void WasDragged()
	{
		if (atualizarArraste)
		{
			// The drag position is taken as is, without truncarCasasDecimais rounding, unlike
			// ColocarCoordenadas.
			CoordenadasPorPosicao();
			EnviarMensagens();
		}
	}//Fim de WasDragged

	//Usa a posicao do objeto atualmente no desenho para obter a coordenada
	public void CoordenadasPorPosicao()
	{
		Vector3 coordenadasObjeto = plano.PlanoPonto(objetoAlvo.position);

		//Se existe uma dependencia, subtrai as coordenadas do ponto de referencia, para que o valor seja relativo ao ponto de referencia
		if (relativoA != null)
		{
			// Stores the offset from the reference point, e.g. dragged to (3,2) with the reference
			// at (1,1) gives (2,1).
			coordenadasObjeto -= relativoA.CoordenadasAbsolutas();
		}

		_coordenadas = coordenadasObjeto;
	}//Fim de CoordenadasPorPosicao

	//Retorna as coordenadas sem modificar ela
	public Vector3 Coordenadas()
	{
		return _coordenadas;
	}//Fim de Coordenadas

	/// <summary>
	/// Adds up the chain of reference points; for example (2,1) relative to a point at (1,1) gives
	/// (3,2).
	/// </summary>
	public Vector3 CoordenadasAbsolutas()
	{
		//Se nao existe uma referencia, retorna as coordenadas
		if (relativoA == null)
		{
			return _coordenadas;
		}
		//Se existe uma referencia, retorna a referencia mais as coordenadas
		else
		{
			return relativoA.CoordenadasAbsolutas() + _coordenadas;
		}
	}//Fim de CoordenadasAbsolutas

	//Usa uma coordenada para ajustar a posicao do objeto no desenho
	public void ColocarCoordenadasAbsolutas(Vector3 coordAlvo)
	{
		//Se existe uma referencia, subtrai as coordenadas da variavel para tirar a parte causada por ela
		if (relativoA != null)
		{
			// Turns an absolute target into an offset from the reference point before it is
			// stored.
			coordAlvo -= relativoA.CoordenadasAbsolutas();
		}

		ColocarCoordenadas(coordAlvo);
	}
	public void ColocarCoordenadas(Vector3 coordAlvo)
	{
		//Trunca as casas de acordo com as configuracoes do display
		_coordenadas = Fnc_Utilidades.Truncar(coordAlvo, truncarCasasDecimais);

		AtualizarPosicao();
	}//Fim de ColocarCoordenadas

	//Usa um valor para mudar secao da coordenata do ponto
	public void ColocarX(float valorAlvo)
	{
		ColocarCoordenadas(new Vector3(valorAlvo, _coordenadas.y, _coordenadas.z));
	}//Fim de ColocarX
	public void ColocarY(float valorAlvo)
	{
		ColocarCoordenadas(new Vector3(_coordenadas.x, valorAlvo, _coordenadas.z));
	}//Fim de ColocarY
	 //Reserva futura, para pontos 3d
	public void ColocarZ(float valorAlvo)
	{
		ColocarCoordenadas(new Vector3(_coordenadas.x, _coordenadas.y, valorAlvo));
	}//Fim de ColocarZ

	/*
		Gera um codigo geral que compreende as coordenadas, para facilitar a comparacao
		entre pontos que possuem coordenadas diferentes, pois nao faz sentido comparar coordenadas iguais entre pontos diferentes
		pois mesmo que as coordenadas sejam as mesmas (2,0 por exemplo), esta coordenada no 2,0 possui finalidades diferentes nos pontos (uma representa um tempo
		enquanto a outra representa uma dada, que poda ser completamente diferente)
		Esse codigo e gerado atraves de uma concatencao do valores das coordenadas x e y do ponto, com o codigo de relativo
	*/
	public string Codigo()
	{
		//Inicia a variavel que guardara o codigo relativo do ponto
		string codigoRelativo = "";

		//Se existe um ponto relativo, concatena os valores do ponto relativo com o codigo relativo do ponto
		if (relativoA != null)
		{
			codigoRelativo = relativoA.Codigo();
		}

		//Retorna os valores das coordenadas do ponto mais o codigo do relativo
		//(metodo ToString() deve receber "0.000" para que os dados em pontos diferentes seja comparados colocando sempre 3 casas decimais)
		return _coordenadas.x.ToString("0.000") + _coordenadas.y.ToString("0.000") + codigoRelativo;
	}//Fim de Codigo

}//Fim de Fnc_Ponto
