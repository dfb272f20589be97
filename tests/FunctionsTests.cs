/*
 * Exercises the function components: it builds them from GameObjects, queries their values, plots
 * them on a plane, and drives them through axes, a draggable point, sliders and value readers.
 * Functions are configured through public fields or through MudarParametro codes of the form
 * "index:name". Unit tests read them directly through PegarValor. Scene tests first build the
 * lesson plane with Cena, then attach drawers, axes and controllers, run frames, and compare line
 * positions or transforms in plane coordinates. Mundo and Coordenadas convert between the plane's
 * coordinates and world space.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The functions lesson: functions built from components, plotted on a zoomable plane with its axes,
// a draggable point, sliders driving parameters, and readers of f(x).
public class FunctionsTests
{
	/// <summary>
	/// Creates a fresh GameObject named after the function and adds one component to it, so each
	/// function or helper sits on its own object unless a test adds it to an existing one.
	/// </summary>
	static T Add<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	/// <summary>
	/// Reads the arguments as (coefficient, exponent) pairs, one polynomial term per pair, in
	/// order. For example, (2, 2, -3, 1, 1, 0) gives 2x^2 - 3x + 1. An odd count makes the last i +
	/// 1 index run past the array, and no arguments leave termos empty.
	/// </summary>
	static Fnc_FPolinomio Polinomio(string name, params float[] coeficienteExpoente)
	{
		Fnc_FPolinomio p = Add<Fnc_FPolinomio>(name);
		for (int i = 0; i < coeficienteExpoente.Length; i += 2)
			p.termos.Add(new Fnc_FPolinomio.TermoPolinomio { coeficiente = coeficienteExpoente[i], expoente = coeficienteExpoente[i + 1] });
		return p;
	}

	/// <summary>
	/// Fails the test, naming the function and the x, when PegarValor reports the point as
	/// undefined. Otherwise it returns the value written to the out parameter.
	/// </summary>
	static float Valor(Fnc_Funcao f, float x)
	{
		float y;
		Assert.True(f.PegarValor(x, out y), f.name + " undefined at " + x);
		return y;
	}

	/// <summary>
	/// Only the success flag of PegarValor matters here. The out value is discarded, so undefined
	/// points can be asserted without reading y.
	/// </summary>
	static bool Definida(Fnc_Funcao f, float x)
	{
		float y;
		return f.PegarValor(x, out y);
	}

	[Fact]
	public void FunctionsBuiltFromComponentsGiveTheirValues()
	{
		World.Reset();
		Fnc_FPolinomio p = Polinomio("2x^2-3x+1", 2, 2, -3, 1, 1, 0);
		Fnc_FExponencial e = Add<Fnc_FExponencial>("3*2^x+1");
		e.exponenciado = 2; e.coeficiente = 3; e.constante = 1;
		e.expoente = new Fnc_FPolinomio.TermoPolinomio { coeficiente = 1, expoente = 1 };
		Fnc_FLog log = Add<Fnc_FLog>("log2");
		Fnc_FTrigonometrico sen = Add<Fnc_FTrigonometrico>("2sen(x)+1");
		sen.funcaoAlvo = Fnc_FTrigonometrico.FuncaoTrigonometricas.Sen; sen.coeficiente = 2; sen.constante = 1;
		Fnc_FCStep step = Add<Fnc_FCStep>("step(0,2)");
		step.min = 0; step.max = 2;
		Fnc_FCModulo modulo = Add<Fnc_FCModulo>("|2x^2-3x+1|");
		modulo.funcaoBase = p;
		Fnc_FCProduto produto = Add<Fnc_FCProduto>("4*log2");
		produto.coeficiente = 4; produto.funcaoBase = log;
		Fnc_FSomatorio soma = Add<Fnc_FSomatorio>("soma");
		soma.funcoes.AddRange(new Fnc_Funcao[] { p, step, null });
		Fnc_FProdutorio produtorio = Add<Fnc_FProdutorio>("produtorio");
		produtorio.funcoes.AddRange(new Fnc_Funcao[] { p, sen });
		Fnc_FCExponencial doisA = Add<Fnc_FCExponencial>("2^|...|");
		doisA.funcaoBase = modulo;
		Fnc_FCTrigonometrico cos = Add<Fnc_FCTrigonometrico>("cos(x)");
		// One frame is run before any value is read, so the components have gone through their
		// frame callbacks.
		PlayerLoop.RunFrames(1);

		// Worked values: p(1) = 2 - 3 + 1 = 0 and p(-1.5) = 4.5 + 4.5 + 1 = 10. The exponential at
		// 3 is 3 * 2^3 + 1 = 25, and log2(8) = 3.
		Assert.Equal(0f, Valor(p, 1), 4);
		Assert.Equal(10f, Valor(p, -1.5f), 4);
		Assert.Equal(25f, Valor(e, 3), 4);
		Assert.Equal(3f, Valor(log, 8), 4);
		// 2 sin(pi/2) + 1 = 3. The step checks show that step(0,2) is 1 inside the range and 0 at
		// its max, so the upper end is excluded.
		Assert.Equal(3f, Valor(sen, Mathf.PI / 2), 4);
		Assert.Equal(1f, Valor(step, 1));
		Assert.Equal(0f, Valor(step, 2));
		// |p(0.75)| = |1.125 - 2.25 + 1| = 0.125. The product is 4 * log2(8) = 12. The sum at 1.5
		// is p(1.5) + step(1.5) = 1 + 1 = 2, with the null entry skipped.
		Assert.Equal(0.125f, Valor(modulo, 0.75f), 4);
		Assert.Equal(12f, Valor(produto, 8), 4);
		Assert.Equal(2f, Valor(soma, 1.5f), 4);
		float m = Mathf.PI / 2;
		// The productory multiplies p(m) by the sine function's 3 at pi/2. Only three decimals are
		// checked because float rounding grows with the product.
		Assert.Equal((2 * m * m - 3 * m + 1) * 3f, Valor(produtorio, m), 3);
		// The composed exponential takes 2 to the modulus function's value at 0.75, so 2^0.125.
		Assert.Equal(Mathf.Pow(2, 0.125f), Valor(doisA, 0.75f), 4);
		// With no field set, the composite trigonometric component is expected to behave as cos,
		// so cos(pi) = -1.
		Assert.Equal(-1f, Valor(cos, Mathf.PI), 4);
	}

	[Fact]
	public void PegarValorFailsOutsideTheDomainAndAParameterChangesTheCode()
	{
		World.Reset();
		Fnc_FLog log = Add<Fnc_FLog>("log2");
		Fnc_FPolinomio raiz = Polinomio("x^0.5", 1, 0.5f);
		Fnc_FCExpoente inverso = Add<Fnc_FCExpoente>("1/x");
		inverso.expoente = -1;
		Fnc_FPolinomio vazio = Polinomio("vazio");
		vazio.permitirVazio = false;
		Fnc_FCTrigonometrico arcCos = Add<Fnc_FCTrigonometrico>("arccos");
		arcCos.funcaoAlvo = Fnc_FTrigonometrico.FuncaoTrigonometricas.ArcCos;
		PlayerLoop.RunFrames(1);

		// log is undefined at 0 and at NaN. The non-integer exponent 0.5 is undefined at -4 until
		// moduloExpoenteNaoInteiro is set, after which the test expects |-4|^0.5 = 2.
		Assert.False(Definida(log, 0));
		Assert.False(Definida(log, float.NaN));
		Assert.False(Definida(raiz, -4));
		raiz.moduloExpoenteNaoInteiro = true;
		Assert.Equal(2f, Valor(raiz, -4), 4);
		// The exponent -1 makes 1/x undefined at 0 and 0.5 at 2.
		Assert.False(Definida(inverso, 0));
		Assert.Equal(0.5f, Valor(inverso, 2), 4);
		// A polynomial with no terms is undefined once permitirVazio is false, and arccos is
		// undefined at 2, outside [-1, 1].
		Assert.False(Definida(vazio, 1));
		Assert.False(Definida(arcCos, 2));
		// An inactive function reports every point as undefined through PegarValor, while Calcular
		// still evaluates it, giving log2(8) = 3.
		log.ativa = false;
		Assert.False(Definida(log, 8));
		Assert.Equal(3f, log.Calcular(8), 4);

		Fnc_FPolinomio p = Polinomio("2x+1", 2, 1, 1, 0);
		// CodigoDeModificacao serves as a change stamp. Any parameter change through
		// MudarParametro must yield a different code.
		string codigo = p.CodigoDeModificacao();
		// Parameter codes are "term index:field". After these two calls 2x + 1 becomes 5x + x^2,
		// and "0:Coeficiente" reads back 5, so the field name is matched regardless of case.
		p.MudarParametro(5, "0:coeficiente");
		p.MudarParametro(2, "1:expoente");
		Assert.NotEqual(codigo, p.CodigoDeModificacao());
		Assert.Equal(5f, p.PegarParametro("0:Coeficiente"));
		// 5 * 3 + 3^2 = 24.
		Assert.Equal(5f * 3 + 9, Valor(p, 3), 4);
		codigo = p.CodigoDeModificacao();
		// Index 2 names no term, and "coeficiente" without an index names no polynomial field, so
		// neither call changes the stamp.
		p.MudarParametro(7, "2:coeficiente");
		p.MudarParametro(7, "coeficiente");
		Assert.Equal(codigo, p.CodigoDeModificacao());

		// For a trigonometric component, the empty code selects the target function from the
		// value. The test expects 1.9 to select Sen and an out-of-range 6 to read back as 1.
		arcCos.MudarParametro(1.9f, "");
		Assert.Equal(Fnc_FTrigonometrico.FuncaoTrigonometricas.Sen, arcCos.funcaoAlvo);
		arcCos.MudarParametro(6, "");
		Assert.Equal(1f, arcCos.PegarParametro(""));
	}

	// The functions lesson scene ("Funcoes") with the plane (the interface's zoom slider drives it), placed away from the
	// origin as a scene may place it. The lesson's other objects are added by each test.
	static Fnc_Plano Cena()
	{
		Fnc_Plano plano = null;
		// The plane is created inside the lesson setup callback, with one frame run after loading,
		// and is handed out through the captured local.
		World.Lesson(() =>
		{
			plano = Add<Fnc_Plano>("Plano");
			// An off-origin position makes every world/plane conversion in these tests depend on
			// the plane's position, not just on zoom and scale.
			plano.transform.position = new Vector3(0.5f, 0.25f, 0);
		}, "Funcoes", frames: 1);
		return plano;
	}

	// Where the plane shows the coordinates (x, y): its position plus the coordinates times the zoom over the scale.
	static Vector3 Mundo(Fnc_Plano plano, float x, float y)
	{
		return plano.transform.position + new Vector3(x, y) * plano.ampliacao.x / plano.escala;
	}

	/// <summary>
	/// Inverse of Mundo: it subtracts the plane position and multiplies by scale over zoom. The z
	/// of the world point is dropped by the Vector2 conversion.
	/// </summary>
	static Vector2 Coordenadas(Fnc_Plano plano, Vector3 mundo)
	{
		return (mundo - plano.transform.position) * plano.escala / plano.ampliacao.x;
	}

	static Vector2 Tela(Vector3 mundo)
	{
		// World points become screen pixels through the main camera, because World.Drag takes
		// screen positions.
		return Camera.main.WorldToScreenPoint(mundo);
	}

	static Fnc_DesenhadorDeFuncao Desenhador(Fnc_Plano plano, Fnc_Funcao funcao)
	{
		// The drawer goes on the function's own GameObject, and only its plane and line material
		// are set here. Tests whose object holds more than one function set funcaoAlvo themselves.
		Fnc_DesenhadorDeFuncao desenhador = funcao.gameObject.AddComponent<Fnc_DesenhadorDeFuncao>();
		desenhador.plano = plano;
		desenhador.materialLinha = new Material(Shader.Find("Unlit/Color"));
		return desenhador;
	}

	// The drawn pieces of the curve, in plane coordinates.
	static List<List<Vector2>> Tracos(Fnc_DesenhadorDeFuncao desenhador)
	{
		List<List<Vector2>> tracos = new List<List<Vector2>>();
		// GetComponentsInChildren also includes a LineRenderer on the drawer's own object. Each
		// non-empty renderer becomes one piece of curve, and empty ones are skipped so unused
		// pieces do not count.
		foreach (LineRenderer lr in desenhador.GetComponentsInChildren<LineRenderer>())
		{
			if (lr.positionCount == 0) continue;
			List<Vector2> traco = new List<Vector2>();
			for (int i = 0; i < lr.positionCount; i++)
				traco.Add(Coordenadas(desenhador.plano, lr.GetPosition(i)));
			tracos.Add(traco);
		}
		return tracos;
	}

	[Fact]
	public void ThePlotterDrawsTheCurveBrokenWhereUndefinedOrJumpingAndRedrawsOnChanges()
	{
		World.Reset();
		Fnc_Plano plano = Cena();
		Fnc_FLog log = Add<Fnc_FLog>("log2");
		Fnc_DesenhadorDeFuncao curva = Desenhador(plano, log);
		// 0.01/x on [-5, 5] with values beyond 1.5 undefined: the samples beside the pole are drawn, the point between
		// them is not, so each piece ends at its own side of the jump
		Fnc_FCExpoente inverso = Add<Fnc_FCExpoente>("1/x");
		inverso.expoente = -1;
		// The product sits on the same object as 1/x and uses it as its base, so the drawer must
		// be pointed at produto explicitly.
		Fnc_FCProduto produto = inverso.gameObject.AddComponent<Fnc_FCProduto>();
		produto.funcaoBase = inverso;
		Fnc_DesenhadorDeFuncao hiperbole = Desenhador(plano, produto);
		hiperbole.funcaoAlvo = produto;
		// With coefficient 0.01 and the image bounded at ±1.5, the curve is undefined for |x| <
		// 0.01 / 1.5, about 0.0067. Only a thin gap around the pole is cut.
		produto.coeficiente = 0.01f;
		hiperbole.dominioMin = -5; hiperbole.dominioMax = 5;
		hiperbole.imagemMin = -1.5f; hiperbole.imagemMax = 1.5f;
		hiperbole.puloMaximo = 1;
		// Dynamic resolution is switched off for this drawer.
		hiperbole.resolucaoDinamica = false;
		// a product of a sum, each with an empty entry: both skip it, so the plot is log2's
		Fnc_FSomatorio soma = Add<Fnc_FSomatorio>("log2+");
		soma.funcoes.AddRange(new Fnc_Funcao[] { log, null });
		Fnc_FProdutorio produtorio = Add<Fnc_FProdutorio>("(log2+)*");
		produtorio.funcoes.AddRange(new Fnc_Funcao[] { soma, null });
		Fnc_DesenhadorDeFuncao semVazios = Desenhador(plano, produtorio);
		PlayerLoop.RunFrames(5);

		List<List<Vector2>> tracos = Tracos(curva);
		// The empty entries change nothing, so both drawers must produce identical pieces.
		Assert.Equal(tracos, Tracos(semVazios));
		Assert.Single(tracos);
		Assert.True(tracos[0].Count > 100);
		foreach (Vector2 c in tracos[0])
		{
			Assert.True(c.x > 0);
			// Near x = 0 the log falls steeply, so the value check starts at x > 0.1 where the
			// samples follow log2 to one decimal.
			if (c.x > 0.1f) Assert.Equal(Mathf.Log(c.x, 2), c.y, 1);
		}
		// The curve's reach is expected to be 25 over the zoom, checked to the nearest unit.
		// Doubling the zoom later must halve it.
		float alcance = 25f / plano.ampliacao.x;
		Assert.Equal(alcance, tracos[0][tracos[0].Count - 1].x, 0);

		tracos = Tracos(hiperbole);
		Assert.Equal(2, tracos.Count);
		Assert.All(tracos[0], c => Assert.True(c.x < 0 && Mathf.Abs(c.y - 0.01f / c.x) < 0.01f, c.ToString()));
		Assert.All(tracos[1], c => Assert.True(c.x > 0 && Mathf.Abs(c.y - 0.01f / c.x) < 0.01f, c.ToString()));
		// The left piece starts at the domain minimum -5, and the two pieces meet the jump near y
		// = -1 and y = 1, before the ±1.5 image limit.
		Assert.Equal(-5f, tracos[0][0].x, 2);
		Assert.Equal(-1f, tracos[0][tracos[0].Count - 1].y, 1);
		Assert.Equal(1f, tracos[1][0].y, 1);

		// Changing the coefficient through MudarParametro must be picked up within one frame, and
		// the right branch then follows 0.02/x.
		produto.MudarParametro(0.02f, "");
		PlayerLoop.RunFrames(1);
		Assert.All(Tracos(hiperbole)[1], c => Assert.True(Mathf.Abs(c.y - 0.02f / c.x) < 0.01f));

		// Zoom is written as a uniform vector. Tests read only x and y, and the drawer must redraw
		// within one frame.
		plano.ampliacao = Vector3.one * plano.ampliacao.x * 2;
		PlayerLoop.RunFrames(1);
		tracos = Tracos(curva);
		Assert.Equal(alcance / 2, tracos[0][tracos[0].Count - 1].x, 0);
		Assert.All(tracos[0], c => Assert.True(c.x < 0.1f || Mathf.Abs(c.y - Mathf.Log(c.x, 2)) < 0.01f));
	}

	// One axis of the plane as the scene holds it: Fnc_EixoPlano with two tick sets (Fnc_ConstrutorDeGradacao, step 5
	// while zoomed out up to 1, step 1 up to 5), numerals built from digit models by Fnc_CriadorDeNumerais.
	static Fnc_EixoPlano Eixo(Fnc_Plano plano)
	{
		Fnc_EixoPlano eixo = Add<Fnc_EixoPlano>("EixoX");
		// The axis is parented to the plane and registered as its eixoX, so the plane's zoom
		// reaches the axis.
		eixo.transform.SetParent(plano.transform, false);
		plano.eixoX = eixo;
		Fnc_CriadorDeNumerais numerais = Add<Fnc_CriadorDeNumerais>("Numerais");
		// The numeral creator and its models are left outside the plane. The built numerals are
		// looked up under "Numeros" beneath the plane.
		numerais.transform.position = new Vector3(0, 0, 50);
		Transform[] modelos = new Transform[12];
		for (int i = 0; i < 12; i++)
		{
			// Models 0 to 9 are named by digit, 10 is "-" and 11 is ".". Clones keep these names
			// with a "(Clone)" suffix, which the numeral test checks.
			modelos[i] = new GameObject(i < 10 ? i.ToString() : i == 10 ? "-" : ".").transform;
			modelos[i].SetParent(numerais.transform, false);
		}
		numerais.modelo0 = modelos[0]; numerais.modelo1 = modelos[1]; numerais.modelo2 = modelos[2]; numerais.modelo3 = modelos[3];
		numerais.modelo4 = modelos[4]; numerais.modelo5 = modelos[5]; numerais.modelo6 = modelos[6]; numerais.modelo7 = modelos[7];
		numerais.modelo8 = modelos[8]; numerais.modelo9 = modelos[9]; numerais.modeloMenos = modelos[10]; numerais.modeloVirgula = modelos[11];
		Transform numeros = new GameObject("Numeros").transform;
		numeros.SetParent(plano.transform, false);
		foreach (float passo in new float[] { 5, 1 })
		{
			GameObject marcas = new GameObject("Marcas" + passo);
			// The tick object is built inactive, so the component added to it does not wake until
			// its fields are set and SetActive(true) is called.
			marcas.SetActive(false);
			marcas.transform.SetParent(eixo.transform, false);
			// The 0.2 x scale is the base that the zoom multiplies, as the zoom test checks 0.2 *
			// zoom on Marcas5.
			marcas.transform.localScale = new Vector3(0.2f, 1, 1);
			Fnc_ConstrutorDeGradacao gradacao = marcas.AddComponent<Fnc_ConstrutorDeGradacao>();
			gradacao.plano = plano;
			gradacao.escala = passo;
			gradacao.materialGrade = new Material(Shader.Find("Unlit/Color"));
			gradacao.materialLinha = new Material(Shader.Find("Unlit/Color"));
			gradacao.numerais = numerais;
			gradacao.ancoraNumeros = numeros;
			marcas.SetActive(true);
			// Each set is enabled up to its escalaMaxima: step 5 up to zoom 1 and step 1 up to 5.
			// Its object is both toggled and scaled by the axis.
			Fnc_EixoPlano.ListaEscalas lista = new Fnc_EixoPlano.ListaEscalas { escalaMaxima = passo == 5 ? 1 : 5 };
			lista.aAtivar.Add(marcas);
			lista.aEscalar.Add(marcas.transform);
			eixo.objetosEEscalas.Add(lista);
		}
		return eixo;
	}

	static Transform Numeral(Fnc_Plano plano, string texto)
	{
		// Numerals are found by their text as names under the plane's "Numeros" anchor, so a
		// missing numeral yields null and fails the test there.
		return plano.transform.Find("Numeros/" + texto);
	}

	[Fact]
	public void TheAxisDrawsTicksGridLinesAndNumerals()
	{
		World.Reset();
		Fnc_Plano plano = Cena();
		Fnc_EixoPlano eixo = Eixo(plano);
		PlayerLoop.RunFrames(5);

		Transform marcas = eixo.transform.Find("Marcas1");
		// At the starting zoom of about 2.73 the step-1 set is active and the step-5 set is off.
		Assert.True(marcas.gameObject.activeSelf);
		Assert.False(eixo.transform.Find("Marcas5").gameObject.activeSelf);
		LineRenderer ticks = marcas.Find("DesenhadorDeEixo").GetComponent<LineRenderer>();
		LineRenderer grade = marcas.Find("DesenhadorDeGrade").GetComponent<LineRenderer>();
		// Each tick is expected to use six line positions and each grid line four, so tick -1
		// begins at index 6.
		Assert.Equal(40 * 6, ticks.positionCount);
		Assert.Equal(40 * 4, grade.positionCount);
		// tick +1 then tick -1; each tick a short stroke across the axis, each grid line a long one
		Assert.Equal(Mundo(plano, 1, 0).x, ticks.GetPosition(0).x, 4);
		Assert.Equal(Mundo(plano, 1, 0).y, ticks.GetPosition(0).y, 4);
		Assert.Equal(Mundo(plano, -1, 0).x, ticks.GetPosition(6).x, 4);
		// These offsets are expected in world units, independent of zoom.
		Assert.Equal(plano.transform.position.y + 0.0055f, ticks.GetPosition(1).y, 4);
		Assert.Equal(Mundo(plano, 1, 0).x, grade.GetPosition(0).x, 4);
		Assert.Equal(plano.transform.position.y - 0.77f, grade.GetPosition(0).y, 4);
		Assert.Equal(plano.transform.position.y + 0.77f, grade.GetPosition(3).y, 4);

		// numerals at the long ticks (every 5th): "-10" is built right to left from the models '0', '1', '-'
		foreach (string n in new[] { "5", "-5", "10", "-10", "15", "-15", "20", "-20" })
			Assert.True(Numeral(plano, n).gameObject.activeInHierarchy, n);
		Transform menosDez = Numeral(plano, "-10");
		Assert.Equal(new[] { "0(Clone)", "1(Clone)", "-(Clone)" }, World.Names(menosDez));
		// The third built model, "-", sits at local x -0.06, left of the digits.
		Assert.Equal(-0.06f, menosDez.GetChild(2).localPosition.x, 4);
		Assert.Equal(Mundo(plano, -10, 0).x, menosDez.position.x, 4);
		Assert.Equal(plano.transform.position.y - 0.7f * 0.025f, menosDez.position.y, 4);
		// The numeral for 25 exists but is inactive at this zoom.
		Assert.False(Numeral(plano, "25").gameObject.activeSelf);
	}

	static Fnc_Ponto Ponto(Fnc_Plano plano, string nome, Vector3 coordenadas)
	{
		// The sphere collider gives the point a body that drag helpers can hit. The point is given
		// only its plane, target transform and starting coordinates.
		GameObject go = new GameObject(nome, typeof(SphereCollider));
		go.transform.localScale = Vector3.one * 0.1f;
		Fnc_Ponto ponto = go.AddComponent<Fnc_Ponto>();
		ponto.plano = plano;
		ponto.objetoAlvo = go.transform;
		ponto.coordenadasIniciais = coordenadas;
		return ponto;
	}

	static Slider SliderDoZoom()
	{
		// The zoom slider belongs to the interface set up with the lesson and is reached through
		// the interface singleton.
		return InterfaceInitializer.instance.GetZoomBar().GetComponent<Slider>();
	}

	[Fact]
	public void TheZoomSliderRescalesThePlaneAndSwitchesTickSets()
	{
		World.Reset();
		Fnc_Plano plano = Cena();
		Fnc_EixoPlano eixo = Eixo(plano);
		Fnc_Ponto ponto = Ponto(plano, "Ponto", new Vector3(4, -2));
		Fnc_DesenhadorDeFuncao curva = Desenhador(plano, Polinomio("x", 1, 1));
		PlayerLoop.RunFrames(4);
		// the plane sets the slider at 0.8 once it listens: 0.2..5 at 0.8 is 4.04, through the power curve 2.73
		Assert.Equal(0.8f, SliderDoZoom().value, 4);
		Assert.Equal(2.732f, plano.ampliacao.x, 3);

		SliderDoZoom().value = 0.1f;
		PlayerLoop.RunFrames(2);
		// Slider 0.1 maps linearly onto 0.2..5 as 0.68. Its cube is placed between 0.2^3 and 5^3
		// and mapped back onto 0.2..5, giving about 0.212.
		float ampliacao = (Mathf.Pow(0.68f, 3) - Mathf.Pow(0.2f, 3)) / (125f - Mathf.Pow(0.2f, 3)) * 4.8f + 0.2f;
		Assert.Equal(ampliacao, plano.ampliacao.x, 4);
		Assert.Equal(ampliacao, plano.ampliacao.y, 4);
		// The point keeps its plane coordinates (4, -2), so its world position moves with the
		// zoom.
		World.Near(Mundo(plano, 4, -2), ponto.transform.position);
		List<Vector2> reta = Tracos(curva)[0];
		// At about 0.212 the reach is 25 / 0.212, about 118.
		Assert.Equal(25f / ampliacao, reta[reta.Count - 1].x, 0);

		Transform marcas5 = eixo.transform.Find("Marcas5");
		Assert.True(marcas5.gameObject.activeSelf);
		Assert.False(eixo.transform.Find("Marcas1").gameObject.activeSelf);
		// Below zoom 1 the step-5 set takes over and is scaled by 0.2 times the zoom. Numerals at
		// multiples of 5 such as -25 show, while 10 is hidden.
		Assert.Equal(0.2f * ampliacao, marcas5.localScale.x, 4);
		Assert.True(Numeral(plano, "-25").gameObject.activeSelf);
		Assert.False(Numeral(plano, "10").gameObject.activeSelf);
		Assert.Equal(Mundo(plano, -25, 0).x, Numeral(plano, "-25").position.x, 4);

		// Slider 0.9 maps to about 3.75, between 1 and 5, so the step-1 set returns.
		SliderDoZoom().value = 0.9f;
		PlayerLoop.RunFrames(2);
		Assert.True(plano.ampliacao.x > 1);
		Assert.True(eixo.transform.Find("Marcas1").gameObject.activeSelf);
		Assert.False(marcas5.gameObject.activeSelf);
		Assert.True(Numeral(plano, "10").gameObject.activeSelf);
		World.Near(Mundo(plano, 4, -2), ponto.transform.position);
	}

	[Fact]
	public void DraggingAPointMovesItOnThePlaneSnappedToTheGridWithItsDependents()
	{
		World.Reset();
		Fnc_Plano plano = Cena();
		GameObject go = new GameObject("Ponto", typeof(SphereCollider));
		go.transform.localScale = Vector3.one * 0.1f;
		go.AddComponent<DragByCollider>();
		go.AddComponent<DragObjectAlongPlane>().planeNormal = Vector3.forward;
		Fnc_ManterDentroDaGrade grade = go.AddComponent<Fnc_ManterDentroDaGrade>();
		grade.plano = plano;
		// Granularity 2 snaps to halves: the drop at (3.3, -1.8) ends at (3.5, -2).
		grade.granularidade = 2;
		Fnc_Ponto ponto = go.AddComponent<Fnc_Ponto>();
		ponto.plano = plano;
		ponto.objetoAlvo = go.transform;
		ponto.coordenadasIniciais = new Vector3(1, 1);
		// The dependent is placed relative to ponto. It keeps its own coordinates (2, 0) and is
		// drawn at ponto + (2, 0), first (3, 1) and after the drag (5.5, -2).
		Fnc_Ponto dependente = Ponto(plano, "Dependente", new Vector3(2, 0));
		dependente.relativoA = ponto;
		ponto.atualizarDependentes.Add(dependente);
		PlayerLoop.RunFrames(4);
		World.Near(Mundo(plano, 1, 1), go.transform.position);
		World.Near(Mundo(plano, 3, 1), dependente.transform.position);

		World.Drag(Tela(go.transform.position), Tela(Mundo(plano, 3.3f, -1.8f)));
		PlayerLoop.RunFrames(3);

		Assert.Equal(3.5f, ponto.Coordenadas().x, 3);
		Assert.Equal(-2f, ponto.Coordenadas().y, 3);
		World.Near(Mundo(plano, 3.5f, -2), go.transform.position);
		Assert.Equal(new Vector3(2, 0), dependente.Coordenadas());
		World.Near(Mundo(plano, 5.5f, -2), dependente.transform.position);
	}

	static T NoCanvas<T>(string nome) where T : Component
	{
		GameObject go = new GameObject(nome, typeof(RectTransform));
		// UI components are parented to the test canvas with worldPositionStays false.
		go.transform.SetParent(World.Canvas, false);
		return go.AddComponent<T>();
	}

	static Slider Barra(string nome, float min, float max)
	{
		Slider barra = NoCanvas<Slider>(nome);
		barra.minValue = min;
		barra.maxValue = max;
		return barra;
	}

	[Fact]
	public void SlidersOnTheControllersChangeTheFunctionAndThePlotFollows()
	{
		World.Reset();
		Fnc_Plano plano = Cena();
		// Starts as 1.2x^1.5 + 0. At these values f(4) = 1.2 * 8 = 9.6, below the sign's range of
		// 10 to 20.
		Fnc_FPolinomio p = Polinomio("ax^1.5+b", 1.2f, 1.5f, 0, 0);
		Fnc_DesenhadorDeFuncao curva = Desenhador(plano, p);
		// slider a: the polynomial's first coefficient, put at its value by Fnc_ColocarBarraNoValor
		Slider barraA = Barra("BarraA", -2, 2);
		Fnc_ControladorPolinomio controleA = barraA.gameObject.AddComponent<Fnc_ControladorPolinomio>();
		controleA.polinomio = p; controleA.minimo = -2; controleA.maximo = 2;
		barraA.onValueChanged.AddListener(controleA.Controle);
		Fnc_FMarcadorDeParametro parametroA = barraA.gameObject.AddComponent<Fnc_FMarcadorDeParametro>();
		parametroA.funcaoAlvo = p; parametroA.parametro = "0:coeficiente";
		// Fnc_ColocarBarraNoValor reads the marked parameter "0:coeficiente" and places slider A
		// at 1.2 during the first frames.
		barraA.gameObject.AddComponent<Fnc_ColocarBarraNoValor>();
		// slider b: the constant term through the basic controller
		Slider barraB = Barra("BarraB", -5, 5);
		Fnc_ControladorFuncaoBasica controleB = barraB.gameObject.AddComponent<Fnc_ControladorFuncaoBasica>();
		controleB.funcaoAlvo = p; controleB.codigoParametro = "1:coeficiente"; controleB.minimo = -5; controleB.maximo = 5;
		barraB.onValueChanged.AddListener(controleB.Controle);
		// a sign shown while f(4) lies in [10, 20]
		Fnc_AtivarPorValor ativar = Add<Fnc_AtivarPorValor>("AtivarAviso");
		ativar.aAtivar = new GameObject("Aviso");
		ativar.funcaoAlvo = p; ativar.valorATestar = 4; ativar.valorMinimo = 10; ativar.valorMaximo = 20;
		PlayerLoop.RunFrames(4);
		Assert.Equal(1.2f, barraA.value, 4);
		Assert.False(ativar.aAtivar.activeSelf);

		barraA.value = 1.57f;
		barraB.value = 0.53f;
		PlayerLoop.RunFrames(2);

		// The test expects 1.57 to give 1.5 and 0.53 to give 0.5, so the controllers do not round
		// to the nearest tenth.
		Assert.Equal(1.5f, p.Coeficiente(0), 4);
		Assert.Equal(0.5f, p.Coeficiente(1), 4);
		List<List<Vector2>> tracos = Tracos(curva);
		Assert.Single(tracos);
		// Only x >= 0 is drawn, since x^1.5 is undefined for negative x.
		Assert.All(tracos[0], c => Assert.True(c.x >= 0 && Mathf.Abs(c.y - (1.5f * Mathf.Pow(c.x, 1.5f) + 0.5f)) < 0.01f, c.ToString()));
		// f(4) = 1.5 * 8 + 0.5 = 12.5 lies in [10, 20], so the sign shows. With b = -5 it drops to
		// 7 and hides.
		Assert.True(ativar.aAtivar.activeSelf);

		barraB.value = -5;
		PlayerLoop.RunFrames(1);
		Assert.False(ativar.aAtivar.activeSelf);
	}

	[Fact]
	public void ReadersFollowTheCurveAtTheDraggedXAndShowTheValues()
	{
		World.Reset();
		Fnc_Plano plano = Cena();
		Fnc_FPolinomio p = Polinomio("x^1.5+1.5", 1, 1.5f, 1.5f, 0);
		// a vertical bar dragged along x, with a marker on the curve and guides to the axes
		GameObject barra = new GameObject("Barra", typeof(BoxCollider));
		barra.transform.position = Mundo(plano, 1, 0);
		barra.transform.localScale = new Vector3(0.1f, 1, 0.1f);
		barra.AddComponent<DragByCollider>();
		barra.AddComponent<DragObjectAlongPlane>().planeNormal = Vector3.forward;
		Fnc_MarcadorXY marcadorXY = barra.AddComponent<Fnc_MarcadorXY>();
		marcadorXY.plano = plano; marcadorXY.funcao = p;
		marcadorXY.marcador = new GameObject("Marcador").transform;
		marcadorXY.marcadorX = new GameObject("GuiaX").transform;
		marcadorXY.marcadorY = new GameObject("GuiaY").transform;
		// the values at x = 4 and x = -1 on the panel
		Fnc_MostradorValoresFuncaoUIText mostrador = Add<Fnc_MostradorValoresFuncaoUIText>("Mostrador");
		mostrador.funcaoAlvo = p;
		foreach (float x in new float[] { 4, -1 })
			mostrador.pontos.Add(new Fnc_MostradorValoresFuncaoUIText.PontoImpressaoUI { valorAlvo = x, textoX = NoCanvas<Text>("X" + x), textoY = NoCanvas<Text>("Y" + x) });
		// a point sent (x, f(x)) at x = 2, and one sent the polynomial's first coefficient as its y
		Fnc_Ponto naCurva = Ponto(plano, "NaCurva", Vector3.zero);
		Fnc_EnviarValor enviarValor = Add<Fnc_EnviarValor>("EnviarValor");
		enviarValor.funcaoAlvo = p; enviarValor.xAlvo = 2; enviarValor.mensagem = "ColocarCoordenadas";
		enviarValor.listaDeOuvintes.Add(naCurva.gameObject);
		Fnc_Ponto coeficiente = Ponto(plano, "Coeficiente", new Vector3(-3, 0));
		Fnc_EnviarParametro enviarParametro = Add<Fnc_EnviarParametro>("EnviarParametro");
		enviarParametro.funcaoAlvo = p; enviarParametro.parametro = "0:coeficiente"; enviarParametro.mensagem = "ColocarY";
		enviarParametro.objetoAlvo = coeficiente.gameObject;
		PlayerLoop.RunFrames(4);
		// With the bar at x = 1 the marker sits on the curve at 1^1.5 + 1.5 = 2.5.
		World.Near(Mundo(plano, 1, 2.5f), marcadorXY.marcador.position);

		World.Drag(Tela(barra.transform.position), Tela(Mundo(plano, 4, 0.5f)));
		PlayerLoop.RunFrames(1);
		// The drag is read back from the bar's actual position, because the drop only lands near x
		// = 4.
		float x4 = Coordenadas(plano, barra.transform.position).x;
		Assert.Equal(4f, x4, 1);
		Vector3 naCurva4 = Mundo(plano, x4, Mathf.Pow(x4, 1.5f) + 1.5f);
		Assert.Equal(naCurva4.x, marcadorXY.marcador.position.x, 3);
		Assert.Equal(naCurva4.y, marcadorXY.marcador.position.y, 3);
		// The y guide shares the marker's height, and the x guide follows the bar's x.
		Assert.Equal(naCurva4.y, marcadorXY.marcadorY.position.y, 3);
		Assert.Equal(barra.transform.position.x, marcadorXY.marcadorX.position.x, 3);

		// f(4) = 8 + 1.5 = 9.5, written with a comma decimal separator. At x = -1 the function is
		// undefined and the text is "--".
		Assert.Equal("4", mostrador.pontos[0].textoX.text);
		Assert.Equal("9,5", mostrador.pontos[0].textoY.text);
		Assert.Equal("-1", mostrador.pontos[1].textoX.text);
		Assert.Equal("--", mostrador.pontos[1].textoY.text);
		// EnviarValor sends (2, f(2)) to the listener through the "ColocarCoordenadas" message.
		// EnviarParametro sends the first coefficient, 1, as y, keeping x at -3.
		Assert.Equal(new Vector3(2, Mathf.Pow(2, 1.5f) + 1.5f), naCurva.Coordenadas());
		World.Near(Mundo(plano, -3, 1), coeficiente.transform.position);

		p.MudarParametro(0.5f, "0:coeficiente");
		PlayerLoop.RunFrames(2);
		// With a = 0.5, f(4) = 4 + 1.5 = 5.5. The two senders repeat after the change, moving both
		// points.
		Assert.Equal("5,5", mostrador.pontos[0].textoY.text);
		Assert.Equal(0.5f * Mathf.Pow(2, 1.5f) + 1.5f, naCurva.Coordenadas().y, 4);
		World.Near(Mundo(plano, -3, 0.5f), coeficiente.transform.position);

		World.Drag(Tela(barra.transform.position), Tela(Mundo(plano, -1, 0.5f)));
		// Dragging to x = -1, where f is undefined, hides the marker and both guides.
		Assert.False(marcadorXY.marcador.gameObject.activeSelf);
		Assert.False(marcadorXY.marcadorX.gameObject.activeSelf);
		Assert.False(marcadorXY.marcadorY.gameObject.activeSelf);
	}

	[Fact]
	public void ControllersMapProportionsSnapNearZeroTruncateAndMovePoints()
	{
		World.Reset();
		Fnc_FConstante constante = Add<Fnc_FConstante>("Constante");
		Fnc_ControladorFuncaoBasica controle = constante.gameObject.AddComponent<Fnc_ControladorFuncaoBasica>();
		controle.funcaoAlvo = constante;
		// ControlSlider takes a proportion as text. The test expects 0.75 to give 0.5, an empty
		// string to leave it at 0.5, and 0.51 to land on 0.
		controle.ControlSlider("0.75");
		Assert.Equal(0.5f, constante.valor, 4);
		controle.ControlSlider("");
		Assert.Equal(0.5f, controle.PegarValor(), 4);
		controle.ControlSlider("0.51");
		Assert.Equal(0f, constante.valor, 4);
		// -1.27 gives -1.2, not -1.3, so the value is cut toward zero at one decimal.
		controle.Controle(-1.27f);
		Assert.Equal(-1.2f, constante.valor, 4);

		Fnc_Ponto ponto = Add<Fnc_Ponto>("Ponto");
		ponto.coordenadasIniciais = new Vector3(1, 1);
		Fnc_ControladorPonto controlePonto = ponto.gameObject.AddComponent<Fnc_ControladorPonto>();
		controlePonto.pontoAlvo = ponto; controlePonto.eixoAlvo = Fnc_ControladorPonto.eixo.Y;
		GameObject go = new GameObject("Relativo");
		Fnc_Ponto relativo = go.AddComponent<Fnc_Ponto>();
		Fnc_ControladorPontoRelativo controleRelativo = go.AddComponent<Fnc_ControladorPontoRelativo>();
		controleRelativo.pontoBase = ponto;
		// One frame places the point at its starting coordinates before the controllers act on it.
		PlayerLoop.RunFrames(1);
		controlePonto.Controle(0.77f);
		// Only the Y axis changes: 0.77 becomes 0.7, and x stays 1.
		Assert.Equal(new Vector3(1, 0.7f), ponto.Coordenadas());
		// a point set to 1.5 places keeps one decimal and snaps the next to steps of 5
		ponto.truncarCasasDecimais = 1.5f;
		controlePonto.truncarCasaDecimais = 2;
		controlePonto.Controle(0.77f);
		Assert.Equal(0.75f, ponto.Coordenadas().y, 4);
		// ColocarX on the relative controller is measured from the base point, so 2 gives 1 + 2 =
		// 3.
		controleRelativo.ColocarX(2);
		Assert.Equal(3f, relativo.Coordenadas().x, 4);
	}

	[Fact]
	public void SceneHelpersRandomizeAParameterOnTheGridAndSwitchTheCamera()
	{
		World.Reset();
		Fnc_FConstante constante = Add<Fnc_FConstante>("Constante");
		Fnc_AleatorizadorDeParametro aleatorizador = constante.gameObject.AddComponent<Fnc_AleatorizadorDeParametro>();
		aleatorizador.minimo = 2; aleatorizador.maximo = 3; aleatorizador.delta = 0.25f; aleatorizador.onEnable = true;
		// 2.25 to 2.5 ruled out: only 2 and 2.75 remain on the grid
		aleatorizador.intervalorInvalidos.Add(new Fnc_AleatorizadorDeParametro.Intervalo { comeco = 2.25f, fim = 2.5f });
		HashSet<float> valores = new HashSet<float>();
		// With onEnable set, the first frame draws a value, and each disable/enable pair below
		// draws a new one.
		PlayerLoop.RunFrames(1);
		for (int i = 0; i < 20; i++)
		{
			float v = constante.valor;
			// Every value must lie in [2, 3), outside the excluded interval, and on the 0.25 grid.
			// The grid check multiplies by 4 and tests for a whole number.
			Assert.True(v >= 2 && v < 3 && (v < 2.25f || v > 2.5f) && Mathf.Abs(v * 4 - Mathf.Round(v * 4)) < 1e-4f, v.ToString());
			valores.Add(v);
			aleatorizador.enabled = false;
			aleatorizador.enabled = true;
		}
		// Twenty draws must produce more than one distinct value, so a constant result fails.
		Assert.True(valores.Count > 1);

		Camera camera = World.MainCamera(new Vector3(0, 0, -4), Vector3.zero);
		GameObject vista2D = new GameObject("Vista2D");
		// The adjuster is configured while its object is inactive. Activating it is what turns the
		// target camera orthographic.
		vista2D.SetActive(false);
		Fnc_AjustarCamera ajustar = vista2D.AddComponent<Fnc_AjustarCamera>();
		ajustar.cameraAlvo = camera; ajustar.ortogonal = true;
		vista2D.SetActive(true);
		Assert.True(camera.orthographic);
	}
}
